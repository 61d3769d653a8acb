/*
 * Drives an object toward the MoveToX, MoveToY, StartVelocity and Acceleration values set on it,
 * such as those BonusBomb assigns. When it gets there, it takes the object off the grid and hands
 * it to the level as a bonus object.
 */
using Microsoft.Xna.Framework;

namespace RubbleTrouble.Graphics.GridObjectStates
{
    internal class BeingShakenState : GridObjectState
    {
        public BeingShakenState(IGridObjectObserver aObserver) :
            base(aObserver)
        {
        }

        public override void Update(GameTime aGameTime, uint aCurrentX, uint aCurrentY)
        {

            /// Move down
            if (iObject.MoveTo(iObject.MoveToX,
                               iObject.MoveToY,
                               iObject.StartVelocity,
                               iObject.Acceleration,
                               Levels.Level.METRES_PER_PIXEL,
                               true) == true)
            {
                // When MoveTo returns true, the object is marked stationary and switched to the
                // stationary state. Then its grid cell is cleared, it is dropped from drawing and
                // it is added to the level's bonus objects.
                iObject.Stationary = true;
                iObserver.ChangeState(GridObject.GridObjectTypes.eStationaryState);
                iObject.ClearFromGrid();
                iLevel.RemoveFromDrawList(iObject);
                iLevel.AddToBonusObjects(iObject);
            }
        }

        public override bool Selectable()
        {
            return false;
        }

        public override bool Moveable()
        {
            return false;
        }

        public override bool BeingMoved()
        {
            return false;
        }
    }
}

using Microsoft.Xna.Framework;

using RubbleTrouble.Levels;
using RubbleTrouble.Graphics;

namespace RubbleTrouble.Graphics.GridObjectStates
{
    public class StationaryState : GridObjectState
    {
        public StationaryState(IGridObjectObserver aObserver)
            : base(aObserver)
        {
        }

        /// <summary>
        /// Update the target grid object
        /// </summary>
        /// <param name="aGameTime">elapsed time</param>
        /// <param name="aCurrentX">the current x grid reference for the object</param>
        /// <param name="aCurrentY">the current y grid reference for the objec</param>
        public override void Update(GameTime aGameTime, uint aCurrentX, uint aCurrentY)
        {
            // the position of the object in pixels and its actual current location
            // might not be the same if it has fallen or been moved before,
            // check to make sure the objects occupy the right position
            // when the object is static
            GridObject tObject = iLevel.GetCell(aCurrentX, aCurrentY).GridObject;
            // Overwrites whatever object the cell held, so the object at this position always owns
            // its cell.
            if (tObject != iObject)
            {
                iLevel.GetCell(aCurrentX, aCurrentY).GridObject = iObject;
            }

            // monitor for the object to drop vertically - will calculate the distance
            // and place the object in the falling state if required
            uint tMoveTo = 0;
            // True means there is room below. The fall starts from rest with gravity, in the
            // current pixel column.
            if (iLevel.CalculateDropDistance(iObject, ref tMoveTo))
            {
                // move the object to the right spot
                this.iObject.MoveToX = (uint)this.iObject.Position.X;
                this.iObject.MoveToY = tMoveTo;
                this.iObject.StartVelocity = 0.0f;
                this.iObject.Acceleration = Sprite2D.GRAVITY_CONSTANT;
                // The state changes last, after the target and motion are set, because
                // FallingState reads them on its next update.
                this.iObserver.ChangeState(GridObject.GridObjectTypes.eFallingState);
            }
        }

        /// <summary>
        /// Test to see if the object can be selectable in this state
        /// </summary>
        /// <returns>always true</returns>
        public override bool Selectable()
        {
            // Stationary is the only one of these states that allows selection and moving.
            return true;
        }

        /// <summary>
        /// Test to see if the object can be moved in this state
        /// </summary>
        /// <returns>always true</returns>
        public override bool Moveable()
        {
            return true;
        }

        /// <summary>
        /// Test to see if the target object is moving in this state
        /// </summary>
        /// <returns>always false</returns>
        public override bool BeingMoved()
        {
            return false;
        }
    }
}

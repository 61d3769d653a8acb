/*
 * Per-frame logic for a grid object while it drops. It asks the level how far the object can fall
 * and moves it toward that point. On landing it either sends the object sliding into a fall-off
 * move or settles it as stationary. While in this state the object cannot be selected or moved.
 */
using RubbleTrouble.Levels;
using Microsoft.Xna.Framework;
namespace RubbleTrouble.Graphics.GridObjectStates
{ 
    public class FallingState : GridObjectState
    {
        public FallingState(IGridObjectObserver aObserver)
            : base(aObserver)
        {
        }

        public override void Update(GameTime aGameTime, uint aCurrentX, uint aCurrentY)
        {
            uint lNewY = 0;
            uint lNewX = 0;            

            bool lLanded = false;

            // A false result means there is no room to fall, so the object is treated as landed at
            // once.
            if (iLevel.CalculateDropDistance(iObject, ref lNewY))
            {
                iObject.MoveToY = lNewY;

                // MoveTo returns true when the object reaches its target, and that counts as
                // landing.
                if (iObject.MoveTo(iObject.MoveToX, iObject.MoveToY, iObject.StartVelocity, iObject.Acceleration, Level.METRES_PER_PIXEL, true))
                {
                    lLanded = true;                    
                }
            }
            else
            {
                iObject.Stationary = true;
                lLanded = true;
            }
            // Occupied cells are recomputed every frame, whether or not the object moved, so the
            // level grid tracks its position.
            iObject.CalculateGridsOccupied();

            if (lLanded)
            {
                iObject.PlayLandedSoundFX();
                // On a fall-off, the destination cell is added to the level and to the object's
                // cell list straight away, so the object is recorded there while it slides toward
                // it.
                if (iLevel.CalculateFallOff(iObject, ref lNewX, ref lNewY))
                {                  
                    iObject.MoveToX = lNewX;
                    iObject.MoveToY = lNewY;
                    // The slide starts at a fixed velocity of 30 with no acceleration, and the
                    // target and speed are set before the state switch.
                    iObject.StartVelocity = 30.0f;
                    iObject.Acceleration = 0.0f;

                    //Change State
                    iObserver.ChangeState(GridObject.GridObjectTypes.eFallOffState);

                    uint lNewGridX = 0;
                    uint lNewGridY = 0;

                    iLevel.CalculateGridPosition(lNewX, lNewY, ref lNewGridX, ref lNewGridY);
                    iLevel.AddToLevelCells(lNewGridX, lNewGridY, iObject);
                    iObject.iGridCellsList.Add(iLevel.GetCell(lNewGridX, lNewGridY));

                }
                else
                {
                    iObserver.ChangeState(GridObject.GridObjectTypes.eStationaryState);
                }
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

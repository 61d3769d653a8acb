using Microsoft.Xna.Framework;

using RubbleTrouble.Levels;

namespace RubbleTrouble.Graphics.GridObjectStates
{
    /// <summary>
    /// Subclass of GridObjectState represents the object moving off the screen
    /// </summary>
    public class FallOffState : GridObjectState
    {
        public FallOffState(IGridObjectObserver aObserver) :
            base(aObserver)
        {
        }

        /// <summary>
        /// Keep moving the object until off screen then place back into the stationary state
        /// </summary>
        /// <param name="aGameTime">elapsed time in seconds</param>
        /// <param name="aCurrentX">current x grid reference for the object</param>
        /// <param name="aCurrentY">current y grid reference for the object</param>
        public override void Update(GameTime aGameTime, uint aCurrentX, uint aCurrentY)
        {
            // Uses the target, speed 30 and zero acceleration set by FallingState. On arrival the
            // object becomes stationary.
            if (iObject.MoveTo(iObject.MoveToX, iObject.MoveToY,
                iObject.StartVelocity, iObject.Acceleration, Level.METRES_PER_PIXEL, true))
            {
                // Recomputing the occupancy clears the target cell FallingState reserved and
                // claims the cells under the final position.
                this.iObserver.ChangeState(GridObject.GridObjectTypes.eStationaryState);
                this.iObject.CalculateGridsOccupied();
            }
        }

        /// <summary>
        /// Test to see if the object can be selectable in this state
        /// </summary>
        /// <returns>always false</returns>
        public override bool Selectable()
        {
            return false;
        }

        /// <summary>
        /// Test to see if the object can be moved in this state
        /// </summary>
        /// <returns>always false</returns>
        public override bool Moveable()
        {
            return false;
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

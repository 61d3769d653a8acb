/*
 * Grid object state that does nothing on update and answers false to Selectable, Moveable and
 * BeingMoved, so an object in it stays fixed.
 */
using Microsoft.Xna.Framework;

namespace RubbleTrouble.Graphics.GridObjectStates
{
    public class StaticState : GridObjectState
    {
        #region class methods
        /// <summary>
        /// Only hands the observer to GridObjectState.
        /// </summary>
        public StaticState(IGridObjectObserver aObserver)
            : base(aObserver)
        {
        }

        //Updates the static state on every frame.
        public override void Update(GameTime aGameTime, uint aCurrentX, uint aCurrentY)
        {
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

        #endregion
    }
}

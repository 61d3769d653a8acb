/*
 * A state for an object being moved: the object cannot be selected or moved, and BeingMoved
 * reports true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SolveLin.Services;

using RubbleTrouble.Graphics;

namespace RubbleTrouble.Graphics.GridObjectStates
{
    public class BeingMovedState : GridObjectState
    {

        public BeingMovedState(IGridObjectObserver aObserver) :
            base(aObserver)
        {
        }

        /// <summary>
        /// Makes no changes, so the object keeps this state until something else changes it.
        /// </summary>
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
            return true;
        }
    }
}

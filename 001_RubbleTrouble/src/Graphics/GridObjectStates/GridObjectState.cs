/*
 * Base for the per-state behaviour of a grid object: each state implements Update and three
 * queries, and the constructor caches the observer, its grid object, its level and the services
 * singleton.
 */
using Microsoft.Xna.Framework;
using RubbleTrouble.Levels;
using SolveLin.Services;

namespace RubbleTrouble.Graphics.GridObjectStates
{
    public abstract class GridObjectState
    {
        protected IGridObjectObserver iObserver;
        protected GridObject iObject;
        protected Level iLevel;
        protected GameServicesObjects iGSO;

        public abstract void Update(GameTime aGameTime, uint aCurrentX, uint aCurrentY);
        public abstract bool Selectable();
        public abstract bool Moveable();
        public abstract bool BeingMoved();

        public GridObjectState(IGridObjectObserver aObserver)
        {
            iObserver = aObserver;
            iGSO = GameServicesObjects.GetInstance();
            // The observer must already return its object and level when a state is built.
            iObject = iObserver.GetGridObject();
            iLevel = iObserver.GetLevel();
        }
    }
}

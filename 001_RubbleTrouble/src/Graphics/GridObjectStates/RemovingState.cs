/*
 * Grid-object state for an object that is being removed. Each Update waits for the object's
 * current animation to finish. It then spawns floating score text at the object's position, clears
 * the object from the grid and drops it from the level's draw list. While in this state the object
 * reports that it cannot be selected, moved or dragged.
 */
using Microsoft.Xna.Framework;
using RubbleTrouble.Graphics;
using RubbleTrouble.Graphics.Strings;
using RubbleTrouble.Levels;


namespace RubbleTrouble.Graphics.GridObjectStates
{
    public class RemovingState : GridObjectState
    {
        #region constructor
        public RemovingState(IGridObjectObserver aObserver)
            : base(aObserver)
        {
        }
        #endregion constructor

        #region implementation of abstract functions
        public override void Update(GameTime aGameTime, uint aCurrentX, uint aCurrentY)
        {
            if (iObject.AnimationCompleted)
        	{
                // The score text is created first, while the object's position is still its last
                // on-screen location.
                ScoringFont.CreateScore(iLevel, iObject.GetScoreAwarded(), (int)iObject.Position.X, (int)iObject.Position.Y);
        		iObject.ClearFromGrid();
        		// After this the level no longer draws the object.
        		iLevel.RemoveFromDrawList(iObject);
        	}
        }

        /// <summary>
        /// All three queries return false, so a disappearing object cannot be picked or moved.
        /// </summary>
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

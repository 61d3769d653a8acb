/*
 * Shared base for every piece that sits in the level grid. It owns a fixed table of state objects,
 * hands each Update to the current one along with the piece's grid coordinates, and records which
 * level cells the piece occupies. Construction runs in a set order: subclass animation and gravity
 * hooks first, then the centred drawing origin, then the state table, ending in the static state.
 * Drawing adds an optional highlight frame and a one-shot overlay sprite on top of the base
 * animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;                      //Vector2
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Graphics;
using RubbleTrouble.Graphics.GridObjectStates;
using RubbleTrouble.Levels;
using SolveLin.Services;
using SolveLin.Graphics;
using RubbleTrouble.Audio;

namespace RubbleTrouble.Graphics
{
    /// <summary>
    /// Base class that provides attributes and behaviour for all rock types
    /// </summary>
    public abstract class GridObject : Sprite2D, GridObjectStates.IGridObjectObserver
    {
         /// <summary>
         /// Keys of the state table; the constructor registers one state object for each of the
         /// seven values, so ChangeState accepts any of them.
         /// </summary>
         public enum GridObjectTypes
        {
            eStaticState,
            eStationaryState,
            eBeingMovedState,
            eFallingState,
            eFallOffState,
            eRemovingState,
            eShakenState
        }

        #region Private data
        /// <summary>
        /// Built once per piece and reused, so a state object keeps whatever data it holds across
        /// repeated switches back to it.
        /// </summary>
        private Dictionary<GridObjectTypes, GridObjectState> iStateDictionary;
        /// <summary>
        /// Null until the constructor's last line, so overrides of DefineAnimation,
        /// DefineVelocityAndGravity and PlayStaticAnimation, which run earlier, must not touch it
        /// or the properties that read it.
        /// </summary>
        protected GridObjectState iCurrentState;
        protected GameServicesObjects iGSO;
        #endregion Private Data

        #region Protected Data
        protected Boolean iGravityEffect;                           //Whether gravity effects this object. eg oil wouldn't
        protected Level iLevel;
        public List<Level.GridCell> iGridCellsList;
        /// <summary>
        /// Sprite-sheet source rectangle drawn over the piece on the overlay layer; Rectangle.Empty
        /// means nothing is drawn.
        /// </summary>
        protected Rectangle iOverlay1;
        /// <summary>
        /// One-shot overlay sprite; Draw discards it once its animation reports completion.
        /// </summary>
        protected Sprite2D iSpriteOverlay;
        protected Boolean iSelectedForDemolition;
        protected UInt32 iScoreAwarded;
        #endregion Protected Data

        #region Public Properties
        public UInt32 ScoreAwarded
        {
            get { return iScoreAwarded; }
            set { iScoreAwarded = value; }
        }

        public Boolean BeingMoved
        {
            get { return (iCurrentState.BeingMoved()); }
        }

        public Boolean GravityEffect
        {
            get { return iGravityEffect; }
        }

        public Boolean Moveable
        {
            get { return iCurrentState.Moveable(); }
        }
        #endregion Public Properties

        public GridObjectState GetState() { return iCurrentState; }

        abstract protected void DefineAnimation();
        abstract protected void DefineVelocityAndGravity();
        abstract public void PlaySelectedAnimation();
        abstract public void PlayStaticAnimation();
        abstract public void PlayFallingAnimation();
        abstract public void PlayRemoveFromScreenAnimation();
        abstract public Boolean CanSelect(PlayerData aPlayer);
        abstract public Boolean Selected(PlayerData aPlayer); //Look for any extra conditions other than "Moveable"
        abstract public void Cancel();
        abstract public Boolean SetMoving(); //Some objects might be able to do this
        abstract public Boolean SelectionRulesOk();
        abstract public UInt32 GetScore();
        abstract public String GetScoreAwarded();
        abstract public void PlayLandedSoundFX();

        /// <summary>
        /// DefineAnimation must run before PlayStaticAnimation, because SetAnimation indexes the
        /// animation dictionary by name, and a subclass that never added STATIC makes it throw.
        /// </summary>
        public GridObject(Level aLevel) : base(TextureLibrary.GetInstance().GetTexture("SpriteSheet"), Level.iGridObjectLayer)
        {
            iGSO = GameServicesObjects.GetInstance();
            iGridCellsList = new List<Level.GridCell>(); 
            iLevel = aLevel;
            iSelectedForDemolition = false;
            DefineAnimation();
            DefineVelocityAndGravity();
            PlayStaticAnimation();

            // Set the origin to the centre of the sprite
            iOrigin = new Vector2(iLevel.iNumberOfPixelsPerSquareX / 2,
                iLevel.iNumberOfPixelsPerSquareY / 2);

            //Set up the dicionary and fill with state objects
            iStateDictionary = new Dictionary<GridObjectTypes, GridObjectState>();
            iStateDictionary.Add(GridObjectTypes.eStaticState, new StaticState(this));    
            iStateDictionary.Add(GridObjectTypes.eStationaryState, new StationaryState(this));
            iStateDictionary.Add(GridObjectTypes.eBeingMovedState, new BeingMovedState(this));
            iStateDictionary.Add(GridObjectTypes.eFallingState, new FallingState(this));
            iStateDictionary.Add(GridObjectTypes.eFallOffState, new FallOffState(this));
            iStateDictionary.Add(GridObjectTypes.eRemovingState, new RemovingState(this));
            iStateDictionary.Add(GridObjectTypes.eShakenState, new BeingShakenState(this));

            // Pieces start static; subclasses that want another state call ChangeState after this
            // constructor returns, since the table does not exist before this point.
            ChangeState(GridObjectTypes.eStaticState);
        }

        //Allow base classes to determine subtype compatibility. Unfortunatley required for "slate" rubbles, which are
        //really differnt tupes of AbstractBrick
        public virtual Boolean IsTheSameTypeAs(GridObject aObject)
        { 
            return true;
        }
        
        public override void  Draw(GameTime aGameTime)
        {
            // The base call draws the current animation frame and updates AnimationCompleted;
            // SBatch must already be assigned or both draws fail.
            base.Draw(aGameTime);
           
            //Draw selected item box
            if (iOverlay1 != Rectangle.Empty)
            {
                // Uses the same position and origin as the base frame, so the overlay sits exactly
                // on top of it, only on a different layer.
                SBatch.Draw(TextureLibrary.GetInstance().GetTexture("SpriteSheet"), iPosition, iOverlay1, Color.White, 0, iOrigin, 
                            1, SpriteEffects.None, Level.iOverlayLayer);                                
            }
             
            //Explosion graphics
            if (iSpriteOverlay != null)
            {
                iSpriteOverlay.Draw(aGameTime);
                if (iSpriteOverlay.AnimationCompleted)
	            {
                    // Dropped after the frame in which its animation ended, so that last frame is
                    // still drawn once before it goes.
                    iSpriteOverlay = null;
	            }
            }
        }

        /// <summary>
        /// Add drid cell reference to list of cells occupied
        /// </summary>
        /// <param name="aGridCell"></param>
        public void AddGridCell(Level.GridCell aGridCell)
        {
            // Duplicates are ignored, so a cell appears at most once through this path.
            if (iGridCellsList.Contains(aGridCell) == false)
            {
                iGridCellsList.Add(aGridCell);
            }
        }

        /// <summary>
        /// Remove object from list of objects in a grid space.
        /// </summary>
        /// <param name="aGridCell"></param>
        public void RemoveGridCell(Level.GridCell aGridCell)
        {
            if (iGridCellsList.Contains(aGridCell) == true)
            {
                iGridCellsList.Remove(aGridCell);
            }
        }

        public override void  Update(GameTime aGameTime)
        {
            UInt32 lGridX = 0;
            UInt32 lGridY = 0;
            // The pixel position is converted to grid coordinates every frame, so the state always
            // sees where the piece currently is, even in mid-move.
            iLevel.CalculateGridPosition((UInt32)Position.X, (UInt32)Position.Y, ref lGridX, ref lGridY);
            iCurrentState.Update(aGameTime, lGridX, lGridY);
        }

        /// <summary>
        /// Has this rock been selected for demolition
        /// </summary>
        /// <returns></returns>
        public Boolean IsSelectedForDemolition()
        {
            return iSelectedForDemolition;
        }

        /// <summary>
        /// Samples the corners of a one-square box starting at Position. With 32-pixel squares the
        /// step is 31, so x takes Position.X and Position.X+31 and y does the same, giving up to
        /// four points; there are fewer where a point reaches the level's maximum X or Y. Each free
        /// sampled cell goes to AddToLevelCells and into the list.
        /// </summary>
        public void CalculateGridsOccupied()
        {
            // Releases the previous cells first, so a piece that has moved does not keep stale
            // cells.
            ClearFromGrid();

            UInt32 lGridX = 0;
            UInt32 lGridY = 0;
            for (float lYPos = Position.Y; lYPos <= (Position.Y + (iLevel.iNumberOfPixelsPerSquareY - 1)) 
                                    && lYPos < iLevel.GetMaxY(); lYPos += iLevel.iNumberOfPixelsPerSquareY - 1)
            {
                for (float lXPos = Position.X; lXPos <= (Position.X + (iLevel.iNumberOfPixelsPerSquareX - 1)) 
                                    && (lXPos < iLevel.GetMaxX()); lXPos += (iLevel.iNumberOfPixelsPerSquareX - 1))
                {
                    iLevel.CalculateGridPosition((UInt32)lXPos, (UInt32)lYPos, ref lGridX, ref lGridY);

                    // Cells already holding an object are skipped rather than taken over.
                    if (iLevel.GetCell(lGridX, lGridY).GridObject == null )
                    {
                        iLevel.AddToLevelCells(lGridX, lGridY, this);
                        iGridCellsList.Add(iLevel.GetCell(lGridX, lGridY));
                    }
                }
            }
        }

        public void ClearFromGrid()
        {
            foreach (var lItem in iGridCellsList)
            {
                // Only the cells listed here are cleared; the list is emptied afterwards, so a
                // second call does nothing.
                lItem.iObject = null;
            }
            iGridCellsList.Clear();
        }

        public void ChangeState(GridObjectTypes aNewState)
        {
            // Only swaps the reference; no enter or exit code runs on either state.
            iCurrentState = iStateDictionary[aNewState];
        }

        //Return a reference to myself
        public GridObject GetGridObject()
        {
            return this;
        }

        public Level GetLevel()
        {
            return iLevel;
        }
    }
}

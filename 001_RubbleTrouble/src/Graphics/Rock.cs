/*
 * Base for blastable rocks with a two-step selection. The first successful selection marks the
 * rock and shows a dynamite overlay; the second clears the mark, switches to the removing state
 * and plays a 17-frame explosion. Whether a rock can be selected depends on its current state's
 * Selectable answer and on the player having dynamite; when either fails, any mark is dropped.
 * Subclasses supply only the static sprite and the type test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;                      //Vector2
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Levels;
using RubbleTrouble.Audio;
using RubbleTrouble.Screens;
using RubbleTrouble.Graphics.Strings;

namespace RubbleTrouble.Graphics
{
    public abstract class Rock : GridObject
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aTexture"></param>
        public Rock(Level aLevel)
            : base(aLevel)
        {
            // Replaces the base constructor's static state; this happens here because the state
            // table exists only once the base constructor has returned.
            ChangeState(GridObjectTypes.eStationaryState);
            // Create explosion animation
            List<Rectangle> lAnimationList = new List<Rectangle>();
            Rectangle lSpriteFrame;
            TextureLibrary lLibrary = TextureLibrary.GetInstance();
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame1", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame2", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);            
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame3", out lSpriteFrame); 
            lAnimationList.Add( lSpriteFrame);
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame4", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);            
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame5", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame6", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);            
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame7", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame8", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);            
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame9", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);
            // Frames 8 down to 1 mirror the first half, so the sequence runs 1 to 9 and back to 1:
            // 17 frames, with frame 9 shown once at the peak.
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame8", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);            
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame7", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame6", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);            
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame5", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame4", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);            
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame3", out lSpriteFrame);
            lAnimationList.Add( lSpriteFrame);
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame2", out lSpriteFrame);
            lAnimationList.Add(lSpriteFrame);
            lLibrary.GetRectangle("SpriteSheet", "explosion-frame1", out lSpriteFrame);
            lAnimationList.Add(lSpriteFrame);
            // Registered under EXPLOSION, the name PlaySelectedAnimation uses; subclasses that
            // don't override that method, such as Slate, explode the same way.
            AnimationList lExplosionList = new AnimationList(lAnimationList, 1);
            AddAnimation("EXPLOSION", lExplosionList);
        }

        protected override void DefineVelocityAndGravity()
        { 
            // Here make them all the same for now. Later will determine from the size of the rock
            iGravityEffect = true;
        }

        /// <summary>
        /// Check if this rock is moveable and the player has dynamite avaialble.
        /// </summary>
        /// <param name="aPlayer"></param>
        /// <returns></returns>
        public override Boolean CanSelect(PlayerData aPlayer)
        {
            // With &&, DynamiteAvailable is not consulted when the state already refuses
            // selection.
            return (SelectionRulesOk() && aPlayer.DynamiteAvailable());
        }

        /// <summary>
        /// Mark this rock as selected
        /// </summary>
        /// <returns></returns>
        public override Boolean Selected(PlayerData aPlayer)
        {
            // Eligibility is rechecked on every call, so a mark made earlier is dropped if the
            // rock or the player no longer qualifies.
            if (CanSelect(aPlayer))
            {
                if (iSelectedForDemolition)
                {
                    // Second selection: the flag is reset before switching to the removing state,
                    // and the overlay is cleared so the explosion frames show without the dynamite
                    // icon.
                    iSelectedForDemolition = false;
                    ChangeState(GridObjectTypes.eRemovingState);
                    PlaySelectedAnimation();
                    AudioPlayer.GetInstance().PlayRockPickupSound();
                    iOverlay1 = Rectangle.Empty;
                }
                else
                {
                    // First selection: the dynamite frame goes straight into iOverlay1, which
                    // GridObject.Draw paints on the overlay layer.
                    TextureLibrary.GetInstance().GetRectangle("SpriteSheet", "dynamite", out iOverlay1);
                    iSelectedForDemolition = true;
                    AudioPlayer.GetInstance().PlayRockSelectedSound();
                }
                // Returns true for both the marking step and the blasting step, so the caller
                // cannot tell them apart from the return value alone.
                return true;
            }
            else
            { 
                // Non-selectable rocks should be unhighlighted
                iOverlay1 = Rectangle.Empty;
                iSelectedForDemolition = false;
                return false;
            }
        }

        /// <summary>
        /// Reset as if object has not been selected.
        /// </summary>
        public override void Cancel()
        {
            // Clears only the mark; state, animation and sound are left as they are.
            iOverlay1 = Rectangle.Empty;
            iSelectedForDemolition = false;
        }

        public override Boolean SetMoving()
        {
            return true;
        }

        /// <summary>
        /// Are selection rules for this item ok.  eg have they been moved previously or have they been blown up previously
        /// </summary>
        /// <returns></returns>
        public override Boolean SelectionRulesOk()
        {
            return (iCurrentState.Selectable());
        }

        public override void PlaySelectedAnimation()
        {
            SetAnimation("EXPLOSION");
        }

        public override UInt32 GetScore()
        {
            // A fixed 100 per rock, independent of ScoreAwarded.
            return 100;
        }

        #region Abstract Implementation

        public override void PlayLandedSoundFX()  
        {
            AudioPlayer.GetInstance().PlayRockImpactSound();
        }
        #endregion

        public override string GetScoreAwarded()
        {
            // Formats whatever ScoreAwarded holds, so a rock whose award was never set reports
            // "0".
            return ScoreAwarded.ToString();
        }
    }
}

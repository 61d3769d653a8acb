using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;                      //Vector2
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Levels;
using RubbleTrouble.Screens;
using RubbleTrouble.Audio;
using RubbleTrouble.Graphics.Strings;

namespace RubbleTrouble.Graphics
{
    /// <summary>
    /// A pickup that falls under gravity. Selecting it removes it at once and gives the player 10
    /// bags rather than points.
    /// </summary>
    class BonusBag : GridObject
    {
        public BonusBag(Level aLevel)
            : base(aLevel)
        {
            ChangeState(GridObjectTypes.eStationaryState);
        }


        protected override void DefineAnimation()
        {
            List<Rectangle> lAnimationList = new List<Rectangle>();
            Rectangle lSpriteFrame;
            // If the frame lookup fails, no "STATIC" animation is added, and the
            // SetAnimation("STATIC") calls below have nothing registered under that name.
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet",
                                                              TextureLibrary.sLetterToGraphicsName["BAG"], 
                                                              out lSpriteFrame) == true)
            {
                lAnimationList.Add(lSpriteFrame);
                AnimationList lList = new AnimationList(lAnimationList, 0);
                AddAnimation("STATIC", lList);
            }
        }
        public override void PlaySelectedAnimation() { SetAnimation("STATIC"); }
        public override void PlayStaticAnimation() { SetAnimation("STATIC"); }
        public override void PlayFallingAnimation() { SetAnimation("STATIC"); }
        public override void PlayRemoveFromScreenAnimation() { SetAnimation("STATIC"); }

        public override Boolean IsTheSameTypeAs(GridObject aObject)
        {
            // Only other bags count as the same type, so a bag never matches a rock.
            return (aObject is BonusBag);
        }

        protected override void DefineVelocityAndGravity()
        {
            // Here make them all the same for now. Later will determine from the size of the rock
            iGravityEffect = true;
        }

        public override Boolean CanSelect(PlayerData aPlayer)
        {
            // No dynamite or state check is needed. A bag can be picked up whenever it is
            // selected.
            return true; 
        }

        /// <summary>
        /// Mark this rock as selected
        /// </summary>
        /// <returns></returns>
        public override Boolean Selected(PlayerData aPlayer)
        {
            // Removal happens on the first selection, unlike Rock, which is armed first and only
            // removed on a second selection.
            ChangeState(GridObjectTypes.eRemovingState);
            PlaySelectedAnimation();
            AudioPlayer.GetInstance().PlayJewelPickupSound();
            iOverlay1 = Rectangle.Empty;
            // Keep this amount in step with the "+10" text returned by GetScoreAwarded.
            aPlayer.Bags += 10;
            return true;
        }

        /// <summary>
        /// Reset as if object has not been selected.
        /// </summary>
        public override void Cancel()
        {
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
            return true; 
        }
       public override UInt32 GetScore()
        {
            // The reward is bags, so no points are added.
            return 0;
        }

        public override void PlayLandedSoundFX()
        {            
        }
       public override string GetScoreAwarded()
       {
           return "+10";
       }
    }
}

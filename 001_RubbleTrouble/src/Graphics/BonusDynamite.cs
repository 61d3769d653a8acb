/*
 * A grid object that acts as a dynamite pickup. It starts stationary and falls under gravity; when
 * the player selects it, it is removed from play and grants ten sticks of dynamite. Every
 * animation request shows the same single sprite frame, GetScore gives 0, and the award is
 * reported as the text "+10".
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using RubbleTrouble.Levels;
using RubbleTrouble.Audio;

namespace RubbleTrouble.Graphics
{
    class BonusDynamite : GridObject
    {

        public BonusDynamite(Level aLevel)
            : base(aLevel)
        {
            ChangeState(GridObjectTypes.eStationaryState);
        }

        protected override void DefineAnimation()
        {
            List<Rectangle> dynamiteFrames = new List<Rectangle>();
            Rectangle spriteRectangle;
            
            //STATIC
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["DYN"], out spriteRectangle))
            {
                dynamiteFrames.Add(spriteRectangle);

                AnimationList dynamiteAnimation = new AnimationList(dynamiteFrames, 0);
                AddAnimation("STATIC", dynamiteAnimation);
            }
        }

        public override void PlaySelectedAnimation()
        {
            SetAnimation("STATIC");
        }

        public override void PlayStaticAnimation()
        {
            SetAnimation("STATIC");
        }

        public override void PlayFallingAnimation()
        {
            SetAnimation("STATIC");
        }

        public override void PlayRemoveFromScreenAnimation()
        {
            SetAnimation("STATIC");
        }

        /// <summary>
        /// Uses an is test, so any BonusDynamite, including derived types, counts as the same type.
        /// </summary>
        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            return (aObject is BonusDynamite);
        }

        override protected void DefineVelocityAndGravity()
        {
            iGravityEffect = true;
        }


        public override bool CanSelect(PlayerData aPlayer)
        {
            return true;
        }

        /// <summary>
        /// Selection takes one step: the object switches to its removing state, plays the pickup
        /// sound, clears its first overlay and adds 10 to the player's dynamite count, and it
        /// always reports success.
        /// </summary>
        public override bool Selected(PlayerData aPlayer)
        {
            ChangeState(GridObjectTypes.eRemovingState);
            PlaySelectedAnimation();
            AudioPlayer.GetInstance().PlayJewelPickupSound();
            iOverlay1 = Rectangle.Empty;
            aPlayer.Dynamite += 10;
            return true;
        }

        public override void Cancel()
        {

        }

        public override bool SetMoving()
        {
            return true;
        }

        public override bool SelectionRulesOk()
        {
            return true;
        }

        /// <summary>
        /// With a zero base score, a dynamite member adds 0 in ObjectSelector's group scoring
        /// whatever the group size.
        /// </summary>
        public override uint GetScore()
        {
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

/*
 * Fixed platform piece drawn from the sprite-sheet frame keyed by "~" in
 * TextureLibrary.sLetterToGraphicsName. All four play requests use its single STATIC animation, it
 * matches only its own type, and it lands without a sound effect.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace RubbleTrouble.Graphics
{

    class MiddleUpPlatform : Platform
    {
        public MiddleUpPlatform(RubbleTrouble.Levels.Level aLevel) : base(aLevel) { }


        #region animations

        protected override void DefineAnimation()
        {
            List<Rectangle> lFrames = new List<Rectangle>();
            Rectangle lRectF;

            // STATIC is added only when this lookup finds the rectangle; with one frame the image
            // never changes.
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["~"], out lRectF))
            {
                lFrames.Add(lRectF);
                AnimationList lAnimation = new AnimationList(lFrames, 0);
                AddAnimation("STATIC", lAnimation);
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

        #endregion

        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            // The is test also accepts subclasses of MiddleUpPlatform and returns false for null.
            return (aObject is MiddleUpPlatform);
        }

        /// <summary>
        /// Kept empty so no sound plays when this platform lands.
        /// </summary>
        public override void PlayLandedSoundFX()
        {

        }
    }
}

/*
 * A Platform piece whose appearance is one sprite-sheet frame, shown for every animation request,
 * so it looks the same whether static, selected, falling or being removed. It makes no sound on
 * landing and counts only LeftUpPlatform objects as the same type.
 */
using RubbleTrouble.Levels;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace RubbleTrouble.Graphics
{
    public class LeftUpPlatform : Platform
    {
        public LeftUpPlatform(Level aLevel)
            : base(aLevel)
        {
        }

        /// <summary>
        /// If the sprite rectangle is not found, no STATIC animation is registered.
        /// </summary>
        protected override void DefineAnimation()
        {
            List<Rectangle> platformFrames = new List<Rectangle>();
            Rectangle spriteRectangle;

            //STATIC
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["L"], out spriteRectangle))
            {
                platformFrames.Add(spriteRectangle);

                AnimationList platform = new AnimationList(platformFrames, 0);
                AddAnimation("STATIC", platform);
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

        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            return (aObject is LeftUpPlatform);
        }

        /// <summary>
        /// Left empty, so this piece lands silently.
        /// </summary>
        public override void PlayLandedSoundFX()
        {
        }

    }
}

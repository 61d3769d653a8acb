/*
 * A Rock variant that differs only in appearance. It registers one sprite-sheet frame as STATIC
 * and shows it for static, falling and removal alike, so the piece never changes look while moving
 * or being cleared. Only Granite objects count as the same type, and all other rock behaviour
 * comes from Rock.
 */
using RubbleTrouble.Levels;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace RubbleTrouble.Graphics
{
    public class Granite : Rock
    {
        public Granite(Level aLevel)
            : base(aLevel)
        {
        }

        protected override void DefineAnimation()
        {
            List<Rectangle> graniteFrame = new List<Rectangle>();
            Rectangle spriteRectangle;


            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["G"], out spriteRectangle))
            {
                graniteFrame.Add(spriteRectangle);
                AnimationList granite = new AnimationList(graniteFrame, 0);
                AddAnimation("STATIC", granite);
            }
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
        /// An is test, so types derived from Granite also match.
        /// </summary>
        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            return (aObject is RubbleTrouble.Graphics.Granite);
        }
    }
}

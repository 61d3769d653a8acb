/*
 * Gives the platform piece drawn from the sprite-sheet graphic keyed by the map letter '=' a
 * single one-frame animation named STATIC. Every play request (selected, static, falling, removal)
 * is routed to that same animation, so the piece never changes appearance.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Levels;

namespace RubbleTrouble.Graphics
{
    public class CentrePlatform : Platform
    {
        public CentrePlatform(Level aLevel)
            : base(aLevel)
        {
        }

        protected override void DefineAnimation()
        {
            List<Rectangle> lPlatformAnims = new List<Rectangle>();
            Rectangle lAnimRect;
                    #region centre one
            // If the graphic lookup fails, nothing is registered under STATIC at all.
            if(TextureLibrary.GetInstance().GetRectangle("SpriteSheet",  TextureLibrary.sLetterToGraphicsName["="],out lAnimRect))
            {
                lPlatformAnims.Add(lAnimRect);

                AnimationList lNewAnimationList = new AnimationList(lPlatformAnims, 0);
                AddAnimation("STATIC", lNewAnimationList);
            }
            #endregion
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
        /// The check uses 'is', so instances of any class derived from CentrePlatform also count as
        /// the same type.
        /// </summary>
        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            return aObject is CentrePlatform;
        }
    }
}

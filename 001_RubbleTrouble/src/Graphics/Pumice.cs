/*
 * Pumice variant of Rock drawn from the sprite-sheet frame keyed by "P" in
 * TextureLibrary.sLetterToGraphicsName. Its static, falling and removal states all show that one
 * frame. It does not override PlaySelectedAnimation, so selection behaves as Rock defines it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using RubbleTrouble.Levels;



namespace RubbleTrouble.Graphics
{
    public class Pumice : Rock
    {

        public Pumice(RubbleTrouble.Levels.Level aLevel)
            : base(aLevel)
        {
        }

        #region animations

        protected override void DefineAnimation()
        {
            List<Rectangle> lFrames = new List<Rectangle>();
            Rectangle lRectF;
            // STATIC is registered only if the sprite sheet has the rectangle for "P".
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["P"], out lRectF))
            {
                lFrames.Add(lRectF);
                AnimationList lAnimation = new AnimationList(lFrames, 0);
                AddAnimation("STATIC", lAnimation);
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

        #endregion

        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            // Only Pumice or a subclass matches, so Pumice is told apart from other Rock types;
            // null gives false.
            return (aObject is Pumice);
        }
    }
}

/*
 * The mirror of the left platform tile, using the "]" key of the letter-to-graphics table. All
 * four Play methods show its single STATIC frame, which is added only if the sprite-sheet lookup
 * succeeds.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Time;
using Microsoft.Xna.Framework;
using RubbleTrouble.Levels;

namespace RubbleTrouble.Graphics
{
    public class RightPlatform : Platform
    {
        public RightPlatform(Level aLevel)
            : base(aLevel)
        {}
        
        protected override void DefineAnimation()
        {
            List<Rectangle> frameList = new List<Rectangle>();
            Rectangle frame;
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet",
                TextureLibrary.sLetterToGraphicsName["]"],
                out frame) == true)
            {
                frameList.Add(frame);
                // Zero delay has no effect on a one-frame list, which reports completion on its
                // first call.
                AnimationList frameImage = new AnimationList(frameList, 0);
                AddAnimation("STATIC", frameImage);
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
            // A LeftPlatform does not count as the same type.
            return (aObject is RightPlatform);
        }
    }
}

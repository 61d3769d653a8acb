/*
 * Emerald jewel with two animations. STATIC is the single sprite-sheet frame named "emerald", used
 * for the static, falling and removal states. SELECTED holds fifteen copies of the frame keyed by
 * "E" in TextureLibrary.sLetterToGraphicsName, with scale and rotation settings applied, and plays
 * while the emerald is selected. The constructor sets the sparkle offset inherited from Jewel.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace RubbleTrouble.Graphics
{
    public class Emerald : Jewel
    {
        public Emerald(RubbleTrouble.Levels.Level aLevel)
            : base(aLevel)
        {
            // Places the inherited sparkle offset at (-6, -5), the same values Diamond and Ruby
            // use.
            iSparkleOffset.X = -6;
            iSparkleOffset.Y = -5;
        }

        protected override void DefineAnimation()
        {
            List<Rectangle> lFrames = new List<Rectangle>();
            Rectangle lRectF;
            AnimationList lAnimation;
            // STATIC uses the sprite name directly, while SELECTED goes through the letter table
            // below.
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", "emerald", out lRectF))
            {
                lFrames.Add(lRectF);
                lAnimation = new AnimationList(lFrames, 0);
                AddAnimation("STATIC", lAnimation);
            }

            List<Rectangle> lFrames2 = new List<Rectangle>();
            TextureLibrary lTextLib = TextureLibrary.GetInstance();
            Rectangle lRectF1;
            // SELECTED is added whether or not this lookup succeeds, unlike STATIC, which depends
            // on its lookup.
            lTextLib.GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["E"], out lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);
            lFrames2.Add(lRectF1);

            // The fifteen frames are identical, so the selected effect comes from the
            // SetScaleRotation values, not from the image changing.
            AnimationList lAnimation1 = new AnimationList(lFrames2, 1);
            lAnimation1.SetScaleRotation(-0.05f, 0.05f);
            AddAnimation("SELECTED", lAnimation1);

        }

        public override void PlaySelectedAnimation()
        {
            SetAnimation("SELECTED");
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
            // Only another Emerald or a subclass counts as the same type; null gives false.
            return (aObject is Emerald);
        }
    }
}

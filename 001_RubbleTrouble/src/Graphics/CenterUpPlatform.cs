/*
 * A fixed platform piece whose single sprite frame is looked up on the shared sprite sheet under
 * the "|" key. It inherits Platform's no-gravity, never-selectable behaviour and adds only its
 * frame and a type test.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;                      //Vector2
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Levels;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Graphics
{
    public class CenterUpPlatform : Platform
    {
        public CenterUpPlatform(Level aLevel):base(aLevel)
        {
        }

        protected override void DefineAnimation()
        {
            List<Rectangle> lAnimationList = new List<Rectangle>();
            Rectangle lSpriteFrame;
            // If this lookup fails, no STATIC animation is registered, and the base constructor's
            // PlayStaticAnimation call then throws on the missing dictionary key.
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", 
                                                          TextureLibrary.sLetterToGraphicsName["|"], 
                                                          out lSpriteFrame) == true)
            {
                lAnimationList.Add(lSpriteFrame);
                AnimationList lList = new AnimationList(lAnimationList, 0);
                AddAnimation("STATIC", lList);
            }
        }

        // Need to specify what static graphics to display
        public override void PlaySelectedAnimation() { SetAnimation("STATIC"); }
        public override void PlayStaticAnimation() { SetAnimation("STATIC"); }
        public override void PlayFallingAnimation() { SetAnimation("STATIC"); }
        public override void PlayRemoveFromScreenAnimation() { SetAnimation("STATIC"); }

        public override Boolean IsTheSameTypeAs(GridObject aObject)
        {
            // Matches this class and any subclass of it, and nothing else.
            return (aObject is CenterUpPlatform);
        }

    }
}

/*
 * A rock variant with its own sprite, looked up under the "S" key. It keeps Rock's dynamite
 * selection, explosion and score, and matches only other slates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;                      //Rectangle
using RubbleTrouble.Levels;
using RubbleTrouble.Screens;


namespace RubbleTrouble.Graphics
{
    public class Slate : Rock
    {
        public Slate(Level aLevel)
            : base(aLevel)
        {
        }

        protected override void DefineAnimation()
        {
            List<Rectangle> lAnimationList = new List<Rectangle>();
            Rectangle lSpriteFrame;
            // A failed lookup leaves STATIC unregistered, which makes the base constructor's
            // PlayStaticAnimation call throw.
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet",
                                                              TextureLibrary.sLetterToGraphicsName["S"],
                                                              out lSpriteFrame) == true)
            {
                lAnimationList.Add(lSpriteFrame);
                AnimationList lList = new AnimationList(lAnimationList, 0);
                AddAnimation("STATIC", lList);
            }
        }

        public override void PlayStaticAnimation() { SetAnimation("STATIC"); }
        public override void PlayFallingAnimation() { SetAnimation("STATIC"); }
        public override void PlayRemoveFromScreenAnimation() { SetAnimation("STATIC"); }


        // Other types of rocks cant combine with slates
        public override Boolean IsTheSameTypeAs(GridObject aObject)
        {
            // The test runs one way: a piece that keeps GridObject's default answers true when
            // asked about a Slate, so only calls made on the slate itself exclude other types.
            return (aObject is Slate);
        }
    }
}

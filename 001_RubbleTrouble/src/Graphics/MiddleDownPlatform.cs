using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using RubbleTrouble.Levels;
using RubbleTrouble.Audio;

namespace RubbleTrouble.Graphics
{
    /// <summary>
    /// A platform drawn from the sprite sheet cell for the "T" letter, with one frame for every
    /// state.
    /// </summary>
    class MiddleDownPlatform : Platform
    {
        public MiddleDownPlatform(Level aLevel)
            : base(aLevel)
        {
        }

        /// <summary>
        /// An animation for each state must be defined for the platform in the level
        /// </summary>
        protected override void DefineAnimation()
        {
            List<Rectangle> tImages; //images used by the animation
            Rectangle tRect;
            tImages = new List<Rectangle>();

            // create the static graphic
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet",
                TextureLibrary.sLetterToGraphicsName["T"], out tRect))
            {
                tImages.Add(tRect);
                AnimationList list = new AnimationList(tImages, 0);
                // Added only when the "T" rectangle is found; otherwise every SetAnimation call
                // below refers to a missing STATIC animation.
                this.AddAnimation("STATIC", list);
            }
        }

        /// <summary>
        /// The platform is getting ready to move
        /// </summary>
        public override void PlaySelectedAnimation()
        {
            // Being selected looks the same as standing still.
            SetAnimation("STATIC");
        }

        /// <summary>
        /// The platform is stationary
        /// </summary>
        public override void PlayStaticAnimation()
        {
            SetAnimation("STATIC");
        }

        /// <summary>
        /// The platform is falling
        /// </summary>
        public override void PlayFallingAnimation()
        {
            SetAnimation("STATIC");
        }

        /// <summary>
        /// The platform is being removed from the screen
        /// </summary>
        public override void PlayRemoveFromScreenAnimation()
        {
            SetAnimation("STATIC");
        }

        /// <summary>
        /// Tests if the same type as the object passed 
        /// </summary>
        /// <param name="aObject"></param>
        /// <returns></returns>
        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            // Distinct from the other platform classes, so different platform types never group
            // together; subclasses still match.
            return (aObject is MiddleDownPlatform);
        }

        /// <summary>
        /// The empty override means this platform plays no sound when it lands.
        /// </summary>
        public override void PlayLandedSoundFX()
        {
            // no sound effect
        }
    }
}

using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using RubbleTrouble.Levels;
using RubbleTrouble.Audio;

namespace RubbleTrouble.Graphics
{
    /// <summary>
    /// A rock type that shows a single sprite sheet frame in every state.
    /// </summary>
    public class Marble : Rock
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Marble(Level aLevel)
            : base(aLevel)
        {
        }

        /// <summary>
        /// An animation for each state must be defined for the rock in the level
        /// </summary>
        protected override void DefineAnimation()
        {
            List<Rectangle> tImages;
            Rectangle tRect;
            tImages = new List<Rectangle>();

            // create grid object static graphic
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet",
                TextureLibrary.sLetterToGraphicsName["M"], out tRect))
            {
                // the graphic does not move can just add one graphic to teh grid object
                tImages.Add(tRect);
                AnimationList list = new AnimationList(tImages, 0);
                // Added only when the "M" rectangle is found; without it there is no STATIC
                // animation for the Play methods to select.
                this.AddAnimation("STATIC", list);
            }
        }

        /// <summary>
        /// Activate static animation
        /// </summary>
        public override void PlayStaticAnimation()
        {
            SetAnimation("STATIC");
        }

        /// <summary>
        /// Activate static animation
        /// </summary>
        public override void PlayFallingAnimation()
        {
            // A falling marble uses the same static frame as a resting one.
            SetAnimation("STATIC");
        }

        /// <summary>
        /// Animation sequence when object moves off screen - currently just the same as the static
        /// </summary>
        public override void PlayRemoveFromScreenAnimation()
        {
            // Removing from the screen also reuses the static frame.
            SetAnimation("STATIC");
        }


        /// <summary>
        /// Determine if the object is the same type as this object (used for easy identification of the same 
        /// type grouped together
        /// </summary>
        /// <param name="aObject">target grid object</param>
        /// <returns>true if the same object type, false otherwise</returns>
        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            // The is check also matches subclasses of Marble, and gives false for null.
            return (aObject is Marble);
        }
    }
}

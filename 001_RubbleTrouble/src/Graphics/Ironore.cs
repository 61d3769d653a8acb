using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SolveLin.Graphics;
using SolveLin.Services;
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Graphics
{
    /// <summary>
    /// A class that represents an Ironore block that goes through a level.
    /// </summary>
    public class Ironore : Rock
    {
        /// <summary>
        /// Rock drawn with the "I" sprite. The selected animation comes from Rock.
        /// </summary>
        public Ironore(Levels.Level aLevel)
            : base(aLevel)
        {
        }

        /// <summary>
        /// Defines the animations for the Ironore.
        /// </summary>
        protected override void DefineAnimation()
        {
            List<Rectangle> cStaticList = new List<Rectangle>();
            Rectangle lTexturePosition;
            // On a failed lookup no STATIC animation is registered, though the Play methods still
            // request it.
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet",
                TextureLibrary.sLetterToGraphicsName["I"], out lTexturePosition))
            {
                cStaticList.Add(lTexturePosition);
                AnimationList cStatic = new AnimationList(cStaticList, 0);
                AddAnimation("STATIC", cStatic);
            }
        }

        /// <summary>
        /// Plays a static animation when requested.
        /// </summary>
        public override void PlayStaticAnimation()
        {
            SetAnimation("STATIC");
        }

        /// <summary>
        /// Plays the falling animation.
        /// </summary>
        public override void PlayFallingAnimation()
        {
            SetAnimation("STATIC");
        }

        /// <summary>
        /// Plays the remove from screen animation.
        /// </summary>
        public override void PlayRemoveFromScreenAnimation()
        {
            SetAnimation("STATIC");
        }

        /// <summary>
        /// Gets whether another GridObject is the same type of GridObject as this.
        /// </summary>
        /// <param name="aObject">The object to check whether it is of the type.</param>
        /// <returns>true if the object is an Ironore.</returns>
        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            // Only Ironore and its subclasses match, so ironore never counts as the same as other
            // rock kinds.
            return aObject is Ironore;
        }
    }
}

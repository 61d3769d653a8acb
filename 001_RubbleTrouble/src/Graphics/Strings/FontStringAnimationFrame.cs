using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Graphics.Strings
{
    /// <summary>
    /// One frame of a font string animation. Color and delay are fixed when the frame is built;
    /// rotation and scale stay writable afterwards.
    /// </summary>
    public class FontStringAnimationFrame
    {
        /// <summary>
        /// Gets/Sets rotation
        /// </summary>
        private float iRotation;
        public float Rotation
        {
            get
            {
                return this.iRotation;
            }
            set
            {
                this.iRotation = value;
            }
        }

        /// <summary>
        /// Gets/sets scale
        /// </summary>
        private float iScale;
        public float Scale
        {
            get
            {
                return this.iScale;
            }
            set
            {
                this.iScale = value;
            }
        }
        
        /// <summary>
        /// Gets the color of the string in this animation frame
        /// </summary>
        private Color iColor;
        public Color FrameColor
        {
            get
            {
                return this.iColor;
            }
        }

        /// <summary>
        /// The time to wait before next frame.
        /// </summary>
        private uint iMilliSecondDelay;
        /// <summary>
        /// Unsigned, so a frame delay can never be negative.
        /// </summary>
        public uint MillisecondDelay
        {
            get
            {
                return this.iMilliSecondDelay;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aRotation">The angle - too slow to used for rotation - added to save time</param>
        /// <param name="aScale">The scale factor - too slow to used for rotation - added to save time</param>
        /// <param name="aColor">The color in this animation frame</param>
        /// <param name="aMilliSecondDelay">The time to wait before progress to next frame</param>
        public FontStringAnimationFrame(float aRotation, float aScale, Color aColor, uint aMilliSecondDelay)
        {
            // Values are stored as given, with no range checks on rotation or scale.
            iRotation = aRotation;
            iScale = aScale;
            iColor = aColor;
            iMilliSecondDelay = aMilliSecondDelay;
        }
    }
}

using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace RubbleTrouble.Graphics.Strings
{
    /// <summary>
    /// This class describes animations (a list of these type) to be used by the
    /// FontString class.
    /// </summary>
    public class FontStringAnimationList
    {
        /// <summary>
        /// Delay of the frame last returned, so the wait before advancing always belongs to the
        /// frame on screen.
        /// </summary>
        private uint iCurrentDelayBetweenFrames;
        private List<FontStringAnimationFrame> iFrames;
        private List<MovementVector> iMovementVectors;
        private Int32 iMovementIndex;
        private UInt32 iFrameNumber;
        private TimeSpan iFrameStartTime;
        /// <summary>
        /// When true, the next GetFrame only restarts the frame timer and returns the current frame
        /// without advancing.
        /// </summary>
        private Boolean iFirstAnimation;
        private Single iScaleFactor;
        private Single iRotationFactor;
        private Boolean iScaleAndRotate;
        /// <summary>
        /// Counts GetFrame calls since the last wrap, set or reset, not frame changes, so scale and
        /// rotation grow on every call even while one frame is held.
        /// </summary>
        private UInt32 iScaleFrame;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aFrameList">Animation frame list</param>
        public FontStringAnimationList(List<FontStringAnimationFrame> aFrameList)
        {
            // The list reference is stored, not copied, and must hold at least one frame, because
            // GetFrame indexes it unconditionally.
            iFrames = aFrameList;
            iFrameNumber = 0;
            iMovementVectors = new List<MovementVector>();
            iFirstAnimation = true;
        }

        /// <summary>
        /// Gets the next frame in this animation. This is used
        /// by the parent FontString class.
        /// </summary>
        /// <param name="aTotalGameTime">The total game time</param>
        /// <param name="aCompleted">Animation completed indicator</param>
        /// <param name="aScale">Scale factor indicator</param>
        /// <param name="aRotation">Rotational factor indicator</param>
        /// <returns>Returns the next animation frame</returns>
        public FontStringAnimationFrame GetFrame(TimeSpan aTotalGameTime,
            ref Boolean aCompleted, ref Single aScale, ref Single aRotation)
        {
            // Local Variables
            FontStringAnimationFrame frame;
            // Before the first call iFrameStartTime is zero, so this value is ignored on that path
            // and the timer starts fresh.
            TimeSpan difference;

            // Find the time differnce between the total elapsed time
            // and the start of this animation frame
            difference = aTotalGameTime - iFrameStartTime;


            // Check if this is the animations first frame
            if (iFirstAnimation == false)
            {
                // Check if the current frame has exitted
                if (difference.TotalMilliseconds >= iCurrentDelayBetweenFrames)
                {
                    // Increment the frame number
                    iFrameNumber = (iFrameNumber + 1) >= iFrames.Count ? 0 : iFrameNumber + 1;

                    // Update the completed flag
                    aCompleted = (iFrameNumber == 0);

                    // Update the frame times
                    iFrameStartTime = aTotalGameTime;

                    // Resatrt the scale counter
                    // number of frames
                    iScaleFrame = aCompleted ? 0 : iScaleFrame;

                    // Set such that the next call to the method 
                    // uses the next frame
                    iFirstAnimation = aCompleted;
                }
            }
            else
            {
                // Indicate that there are no more first animations
                iFirstAnimation = false;

                // Set the start time
                iFrameStartTime = aTotalGameTime;
            }

            // Grab the current frame
            frame = iFrames[(Int32)iFrameNumber];

            // Save the next current delay
            iCurrentDelayBetweenFrames = frame.MillisecondDelay;

            // Check if this animation supports scaling and 
            // rotating
            if (iScaleAndRotate == true)
            {
                // Increment the scale frame
                ++iScaleFrame;

                // Calculate the rotation and scaling factor
                aScale = iScaleFactor * iScaleFrame;
                // For example, a factor of 0.05 radians gives 0.2 on the fourth call after a wrap.
                aRotation = iRotationFactor * iScaleFrame;
            }

            // return the frame
            return frame;
        }

        /// <summary>
        /// Binds this animation with scaling and rotating
        /// information
        /// </summary>
        /// <param name="aScalePerFrame">Scaling per animation frame</param>
        /// <param name="aRotationPerFrame">Radians of rotation per frame of animation</param>
        public void SetScaleRotation(Single aScalePerFrame,
            Single aRotationPerFrame)
        {
            // Indicate this animation uses scaling and rotation
            iScaleFactor = aScalePerFrame;
            iRotationFactor = aRotationPerFrame;
            // Only after this call does GetFrame write aScale and aRotation; otherwise the
            // caller's values are left untouched.
            iScaleAndRotate = true;

            // Initialise the scale counter
            iScaleFrame = 0;
        }

        /// <summary>
        /// Adds a movement vector to this animation
        /// </summary>
        /// <param name="aMovementVector">The movement vector to add</param>
        public void AddMovementVectors(Vector2 aMovementVector,
            Single aVelocity, Single aAcceleration)
        {
            // Add this movement vector
            iMovementVectors.Add(new MovementVector(aMovementVector,
                aVelocity, aAcceleration));
        }

        /// <summary>
        /// Gets the next movement vector in the collection of movements. 
        /// Note this is then used by the FontString animation and
        /// will return null when all vectors have been looped around.
        /// The flag passed in as an argument can be used to determine
        /// if the vectors have been looped around
        /// </summary>
        /// <param name="aCompleted">Movements completed</param>
        /// <returns>Returns the next movement vector.
        /// Returns null if the movements completed flag is false and
        /// the final vector had been read.
        /// </returns>
        public MovementVector GetNextMovementVector(ref Boolean aCompleted)
        {
            // Set up the default return value
            MovementVector lRetVal = null;

            // Check that there are movements
            if (iMovementVectors.Count > 0 &&
                iMovementIndex < iMovementVectors.Count)
            {
                // The post-increment hands out each vector once; the index only returns to zero in
                // ResetAnimation.
                lRetVal = iMovementVectors[iMovementIndex++];
            }
            else
            {
                // This only ever sets the flag, so the caller must clear it; an empty list
                // completes on the first call with null.
                aCompleted = true;
            }

            // Return the result
            return lRetVal;
        }

        /// <summary>
        /// Resets this animation, this can be used between the animation
        /// of aboject for re-use
        /// </summary>
        public void ResetAnimation()
        {
            iMovementIndex = 0;
            iFrameNumber = 0;
            iScaleFrame = 0;
            // Start time and delay need no reset, because the first-animation path restarts
            // timing; added vectors and scale settings are kept.
            iFirstAnimation = true;
        }
    }
}

/*
 * Steps through a list of sprite-sheet rectangles over time, reading the shared PlayerTime clock,
 * and hands back the current frame with a scale and rotation. Each frame either carries its own
 * scale and rotation, or SetScaleRotation switches to values that grow with the frame index.
 * Callers call GetFrame once per draw and watch the completed flag to learn when the sequence has
 * wrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using SolveLin.Time;

namespace RubbleTrouble.Graphics
{
    public class AnimationList
    {
        /// <summary>
        /// Minimum milliseconds a frame stays up; with 0 the frame advances on every call after the
        /// first.
        /// </summary>
        uint iDelayBetweenFrames;
        public struct AnimationStruct
        {
            public Rectangle iRectangle;
            public float iScale;
            public float iRotation;

            public AnimationStruct(Rectangle aRectangle, float aScale, float aRotation)
            {
                iRectangle = aRectangle;
                iScale = aScale;
                iRotation = aRotation;
            }
        }
        private List<AnimationStruct> iFrames;
        private uint iFrameNumber;
        private TimeSpan iFrameStartTime = new TimeSpan();
        /// <summary>
        /// True until timing has started; it is set again after each wrap, so the next call
        /// restarts the clock instead of advancing.
        /// </summary>
        private bool iFirstAnimation;
        private float iScaleFactor;
        private float iRotationFactor;
        private bool iScaleAndRotate;

        public AnimationList(List<Rectangle> aFrameList, uint aDelayBetweenFrames)
        {
            iDelayBetweenFrames = aDelayBetweenFrames;
            iFrames = new List<AnimationStruct>();
            foreach (Rectangle r in aFrameList)
            {
                iFrames.Add(new AnimationStruct(r, (float)1.0, (float)0.0));
            }
            iFrameNumber = 0;
            iFirstAnimation = true;
        }

        public AnimationList(List<AnimationStruct> aFrameList, uint aDelayBetweenFrames)
        {
            iDelayBetweenFrames = aDelayBetweenFrames;
            // The caller's list is kept by reference, so later edits to it change this animation.
            iFrames = aFrameList;
            iFrameNumber = 0;
            iFirstAnimation = true;
        }

        public Rectangle GetFrame(ref bool aCompleted, ref float aScaleFactor, ref float aRotationFactor)
        {
            TimeSpan currentTime = PlayerTime.GetInstance().ElapsedTime;
            TimeSpan runTime = currentTime - iFrameStartTime;
            if (iScaleAndRotate == true)
            {
                // Uses the index before any advance, so SetScaleRotation(-0.05f, 0.05f) at frame 4
                // gives scale 0.8 and rotation 0.2.
                aScaleFactor = (float)1.0 + (iScaleFactor * (float)iFrameNumber);
                aRotationFactor = iRotationFactor * (float)iFrameNumber;
            }
            if (iFirstAnimation == false)
            {
                if (runTime.TotalMilliseconds >= iDelayBetweenFrames)
                {
                    // With 3 frames and delay 10, frames 0, 1 and 2 each last at least 10 ms, then
                    // the index wraps to 0 and aCompleted turns true.
                    iFrameNumber = ((iFrameNumber + 1) >= iFrames.Count ? 0 : iFrameNumber + 1);
                    aCompleted = iFrameNumber == 0;
                    iFrameStartTime = PlayerTime.GetInstance().ElapsedTime;
                }
            }
            else
            {
                // A one-frame animation reports completion at once.
                aCompleted = iFrames.Count <= 1;
                iFrameStartTime = PlayerTime.GetInstance().ElapsedTime;
            }
            // When the delay has not passed, aCompleted is not written, so its incoming value
            // decides whether the next call restarts timing.
            iFirstAnimation = aCompleted;

            // An empty frame list makes this index throw.
            AnimationStruct animationStruct = iFrames[(int)iFrameNumber];
            if (iScaleAndRotate == false)
            {
                aScaleFactor = animationStruct.iScale;
                aRotationFactor = animationStruct.iRotation;
            }
            return animationStruct.iRectangle;
        }

        /// <summary>
        /// Allow a scale and rotation change per frame to be added.
        /// </summary>
        /// <param name="aScalePerFrame"></param>
        /// <param name="aRotationPerFrame"></param>
        public void SetScaleRotation(float aScalePerFrame, float aRotationPerFrame)
        {
            iScaleFactor = aScalePerFrame;
            iRotationFactor = aRotationPerFrame;
            iScaleAndRotate = true;
        }
    }
}

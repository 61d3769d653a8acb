/*
 * On-screen text whose scale, rotation, colour and position can animate over time. Update runs
 * each frame with total game time and pulls the current scale, rotation and colour from an
 * attached FontStringAnimationList. When no move is in progress, it also asks that list for the
 * next movement vector, and MoveTo slides the text toward the target from elapsed time, velocity
 * and acceleration. Draw renders the result through the shared SpriteBatch, skipping hidden or
 * non-positive-scale text. SetXY records the point ResetAnimation returns to, and ResetAnimation
 * needs an animation list to have been added first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;

namespace RubbleTrouble.Graphics.Strings
{
    /// <summary>
    /// class which encapsulates a font, some text and its animation
    /// </summary>
    public class FontString
    {
        private SpriteFont iFont;
        private Color iColor = Color.White;
        private string iText;
        /// <summary>
        /// True when the next MoveTo call starts a new move, capturing start time, position and
        /// velocity.
        /// </summary>
        private bool iStationary;
        /// <summary>
        /// Passed by ref to the animation list on each update; iCompletedAnimation latches it so
        /// completion is remembered after this flag clears.
        /// </summary>
        private bool iCompletedAnimationThisFrame;
        private bool iCompletedAnimation;
        private bool iCompletedMovement;
        private bool iUpdating = true;
        private Vector2 iMeasurementPixels;
        private Vector2 iOrigin;
        private Vector2 iPosition;
        /// <summary>
        /// Position at the start of the current move; MoveTo measures displacement from here, not
        /// from the current position.
        /// </summary>
        private Vector2 iStartPosition;
        private int iMoveToX;
        private int iMoveToY;
        /// <summary>
        /// Last position given to SetXY; ResetAnimation moves the text back here.
        /// </summary>
        private int iResetX;
        private int iResetY;
        /// <summary>
        /// True when Update should fetch the next movement vector from the animation list.
        /// </summary>
        private bool iNewMovementRequired;
        private bool iMoving;
        private float iVelocity;
        private float iAcceleration;
        private float iRotation;
        private float iScale;
        private float iMinimumScale;        //a scale lower than this will not be drawn
        private float iDrawLevel;
        /// <summary>
        /// Game time at which the current move began; MoveTo measures elapsed time from it.
        /// </summary>
        private TimeSpan iMovementStartTime;
        private GameServicesObjects iGSO;

        private FontStringAnimationList iAnimationList;

        #region properties

        public bool CompletedAnimation
        {
            get { return iCompletedAnimation; }
        }

        public bool CompletedMovement
        {
            get { return iCompletedMovement; }
        }

        public Vector2 MeasurementPixels
        {
            get { return iMeasurementPixels; }
        }

        public Vector2 Origin
        {
            get { return iOrigin; }
            set { iOrigin = value; }
        }

        public float Rotation
        {
            get { return iRotation; }
            set { iRotation = value; }
        }

        public float Scale
        {
            get { return iScale; }
            set { iScale = value; }
        }

        public Vector2 Position
        {
            get { return iPosition; }
            set { iPosition = value; }
        }

        public Color Colour
        {
            get { return iColor; }
            set { iColor = value; }
        }

        public int MoveToX
        {
            get { return iMoveToX; }
            set { iMoveToX = value; }
        }

        public int MoveToY
        {
            get { return iMoveToY; }
            set { iMoveToY = value; }
        }

        public float Velocity
        {
            get { return iVelocity; }
            set { iVelocity = value; }
        }

        public float Acceleration
        {
            get { return iAcceleration; }
            set { iAcceleration = value; }
        }

        private bool iHidden;

        public bool Hidden
        {
            get { return iHidden; }
            set { iHidden = value; }
        }

        public bool Updating
        {
            get { return iUpdating; }
            set { iUpdating = value; }
        }

        public bool Moving
        {
            get { return iMoving; }
            set { iMoving = value; }
        }

        public string Text
        {
            get { return iText; }
            set
            {
                // a centred origin stays centred on the new text
                bool lCentred = (iOrigin == iMeasurementPixels / 2);
                iText = value;
                iMeasurementPixels = iFont.MeasureString(value);
                // Example: old text measuring (40, 20) with origin (20, 10) counts as centred. If
                // the new text measures (60, 20), the origin becomes (30, 10); an origin set to
                // anything else is left alone.
                if (lCentred)
                {
                    iOrigin = iMeasurementPixels / 2;
                }
            }
        }
        #endregion

        #region Constructor
        public FontString(SpriteFont aFont, string aText, float aDrawLevel, float aMinimumScale)
        {
            iDrawLevel = aDrawLevel;
            iCompletedAnimation = false;
            iCompletedAnimationThisFrame = false;
            iCompletedMovement = false;
            iNewMovementRequired = true;
            iGSO = GameServicesObjects.GetInstance();
            iFont = aFont;
            iText = aText;
            iRotation = 0.0f;
            iScale = 1.0f;
            iMinimumScale = aMinimumScale;
            iColor = Color.White;
            iPosition = new Vector2(0.0f, 0.0f);
            // Makes the first MoveTo call set up a fresh move.
            iStationary = true;
            iVelocity = 0.0f;	//metres/sec need to convert from pixels/sec or iPosition (Pixels) will start to lose precision and need to be slowed down!!!
            iMeasurementPixels = iFont.MeasureString(aText);
            // Starts centred, so Text changes keep the string centred until Origin is set to
            // something else.
            iOrigin = new Vector2(iMeasurementPixels.X / 2, iMeasurementPixels.Y / 2);
        }
        #endregion

        /// <summary>
        /// Moves the text and also sets the point ResetAnimation returns to.
        /// </summary>
        public void SetXY(int aX, int aY)
        {
            iPosition.X = aX;
            iPosition.Y = aY;
            iResetX = aX;
            iResetY = aY;
        }

        /// <summary>
        /// Returns the string to its starting state: clears the completion flags, stops movement,
        /// restores scale 1 and the SetXY position, and rewinds the attached list. AddAnimationList
        /// must have been called first, or the call on the null list throws NullReferenceException.
        /// </summary>
        public void ResetAnimation()
        {
            iStationary = true;
            iCompletedAnimation = false;
            iCompletedAnimationThisFrame = false;
            iCompletedMovement = false;
            iNewMovementRequired = true;
            iMoving = false;
            iScale = 1.0f;
            iAnimationList.ResetAnimation();
            SetXY(iResetX, iResetY);
        }

        #region Query state - update
        public void Update(TimeSpan aTotalGameTime)
        {
            // Hidden or paused strings skip both animation and movement and keep their current
            // values.
            if (iHidden || !iUpdating)
                return;

            float lScaleModifier = 0.0f, lRotationModifier = 0.0f;
            if (iAnimationList != null)
            {

                // The list reports completion through the ref flag and returns extra scale and
                // rotation modifiers that are added to the frame's own values.
                FontStringAnimationFrame lFSFrame = iAnimationList.GetFrame(aTotalGameTime, ref iCompletedAnimationThisFrame, ref lScaleModifier, ref lRotationModifier);
                if (iCompletedAnimationThisFrame)
                {
                    // Latched: stays true until ResetAnimation, even when later frames report
                    // false.
                    iCompletedAnimation = true;
                }

                iRotation = lFSFrame.Rotation + lRotationModifier;
                // Example: a frame scale of 0.3 with a modifier of -0.5 gives -0.2, which is
                // raised to 0 when iMinimumScale is 0; Draw then skips the string because it only
                // draws scales above 0.
                iScale = Math.Max(lFSFrame.Scale + lScaleModifier, iMinimumScale);
                iColor = lFSFrame.FrameColor;

                if (iNewMovementRequired)
                {
                    iNewMovementRequired = false;
                    MovementVector lFSMV = iAnimationList.GetNextMovementVector(ref iCompletedMovement);
                    if (lFSMV != null)
                    {
                        // The target is relative to where the text is now and truncated to whole
                        // pixels: position (100.6, 50) plus offset (20, -10) gives target (120,
                        // 40).
                        Vector2 lTempV = iPosition + lFSMV.DirectionOffset;
                        iMoveToX = (int)lTempV.X;
                        iMoveToY = (int)lTempV.Y;
                        iAcceleration = lFSMV.Acceleration;
                        iVelocity = lFSMV.Velocity;
                        iMoving = true;
                    }
                    else
                    {
                        // With no vector, movement stops and the request flag stays false, so the
                        // list is not asked again until ResetAnimation runs.
                        iNewMovementRequired = false;
                        iMoving = false;
                    }
                }
            }

            // This also runs without an animation list if Moving and the target were set from
            // outside.
            if (iMoving)
            {
                // Uses 0.1 metres per pixel and resets to stationary on arrival, so the next
                // vector starts a fresh move from the point reached.
                if (MoveTo(iMoveToX, iMoveToY, aTotalGameTime, iVelocity, iAcceleration, 0.1f, true) == true)
                {
                    iMoving = false;
                    iNewMovementRequired = true;
                }
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// this uses the internal vales for the scale rotation 
        /// and position of the string. 
        /// </summary>
        public void Draw(GameTime aGameTime)
        {
            if (iHidden)
                return;

            // Text with zero or negative scale is not drawn.
            if (iScale > 0.0f)
            {
                SpriteBatch lSpriteBatch = iGSO.SpriteBatch;
                // The shared SpriteBatch must already be between Begin and End; iDrawLevel is
                // passed as the layer depth.
                lSpriteBatch.DrawString(iFont, iText, iPosition, iColor, iRotation,
                    iOrigin, iScale, SpriteEffects.None, iDrawLevel);
            }
        }
        #endregion

        #region MoveTo
        /// <summary>
        /// will return true if the string has reached its final destination
        /// velocity may += acceleration * delta time
        /// </summary>
        /// <param name="aX">x pixel coord to move to</param>
        /// <param name="aY">y pixel coord to move to</param>
        /// <param name="aTotalGameTime">total game time at this iteration of the loop</param>
        /// <param name="aStartVelocity">only needed at first call (does nothing for subsequent)</param>
        /// <param name="aAcceleration">the rate of increase of velocity m/s2</param>
        /// <param name="aResetToStationary">whether or not the next call to this function will return to stationary or just begin moving from this spot</param>
        public bool MoveTo(int aX, int aY,
                               TimeSpan aTotalGameTime, float aStartVelocity,
                               float aAcceleration, float aMetresPerPixel, bool aResetToStationary)
        {
            bool lReturnComplete = false;
            // The first call of a move records the start velocity, time and position; later calls
            // of the same move ignore aStartVelocity.
            if (iStationary)
            {
                iStationary = false;
                iVelocity = aStartVelocity;
                iMovementStartTime = aTotalGameTime;
                iStartPosition = iPosition;
            }

            Vector2 lEndPosition = new Vector2(aX, aY);
            Vector2 lDistance = lEndPosition - iStartPosition;
            float lDistanceLength = lDistance.Length();

            //work out total distance using kinematics equation
            TimeSpan lTotalTime = aTotalGameTime - iMovementStartTime;
            // Seconds elapsed since the move began.
            float lTime = (float)lTotalTime.TotalMilliseconds / 1000;
            iVelocity += aAcceleration * lTime;
            float lDisplacement = iVelocity * lTime;
            // Converting metres to pixels and casting to uint drops any fraction, so 29.9 pixels
            // becomes 29.
            uint lDisplacementPixels = (uint)(lDisplacement / aMetresPerPixel);

            lDistance.Normalize();

            //we need to still only move in pixels and convert from the maths metres
            lDistance = lDistance * lDisplacementPixels;

            // Example with zero acceleration: start (0, 0) and target (30, 40) are 50 pixels
            // apart, with velocity 2 and 0.1 metres per pixel. After 1.5 s the displacement is 3
            // metres, or 30 pixels, so the text is at (0.6, 0.8) x 30 = (18, 24). After 2.5 s it
            // reaches 50 pixels and snaps to (30, 40).
            if (lDistance.Length() >= lDistanceLength)
            {
                //we have reached our destination so move back to the standard unmoved position
                lReturnComplete = true;
                // With aResetToStationary false, the next call continues the old move and keeps
                // its start time and position.
                iStationary = aResetToStationary;
                iPosition.X = aX;
                iPosition.Y = aY;
            }
            else
            {
                // Position is always recomputed from the start point rather than added to, so
                // truncation does not build up between frames.
                iPosition = iStartPosition + lDistance;
            }

            return lReturnComplete;
        }

        #endregion MoveTo

        /// <summary>
        /// Replaces any earlier list; Update does no animation work until a list is set, and
        /// ResetAnimation needs one.
        /// </summary>
        public void AddAnimationList(FontStringAnimationList aList)
        {
            iAnimationList = aList;
        }
    }
}

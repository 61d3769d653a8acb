using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using SolveLin.Services;
using SolveLin.Time;


namespace RubbleTrouble.Graphics
{
    /// <summary>
    /// Plays named frame animations from one texture and moves its position toward a target under
    /// constant acceleration.
    /// </summary>
    public class Sprite2D : DrawableGameComponent
    {
        public const float GRAVITY_CONSTANT = 9.8f;
        protected float iAcceleration = GRAVITY_CONSTANT;               //Expressed as a percentage of 1G
        protected Texture2D iTexture;
        protected Dictionary<String, AnimationList> iAnimationList;     //dictionary definition of item ie. of animation sequences
        protected SpriteBatch iSpriteBatch;
        private AnimationList iCurrentAnimationList;
        protected Boolean iAnimationCompleted;
        protected Boolean iResetToStationary = true;
        protected Boolean iStationary;
        private TimeSpan iMovementStartTime;
		protected float iVelocity;
		protected UInt32 iMoveToX;
		protected UInt32 iMoveToY;
        protected float iStartVelocity;                              
        protected Vector2 iStartPosition;
        protected Vector2 iPosition;
        protected Vector2 iOrigin = Vector2.Zero; //Drawing origin for the rectangles in the spritesheet.
        protected float iDrawLevel; 

		public float StartVelocity
		{
			get { return iStartVelocity; }
			set { iStartVelocity = value; }
		}

		public float Acceleration
		{
			get { return iAcceleration; }
			set { iAcceleration = value; }
		}

		public Vector2 Position
		{
			get { return iPosition; }
			set { iPosition = value; }
		}

		public Vector2 Origin
		{
			get { return iOrigin; }
			set { iOrigin = value; }
		}

		public SpriteBatch SBatch
		{
			set { iSpriteBatch = value; }
			get { return iSpriteBatch; }
		}

		public Boolean Stationary
		{
			get { return iStationary; }
			set { iStationary = value; }
		}

		public Boolean AnimationCompleted
		{
			get { return iAnimationCompleted; }
		}

		public UInt32 MoveToX
		{
			get { return iMoveToX; }
			set { iMoveToX = value; }
		}

		public UInt32 MoveToY
		{
			get { return iMoveToY; }
			set { iMoveToY = value; }
		}

		public Sprite2D(Texture2D aTexture, float aDrawLevel) : base(GameServicesObjects.GetInstance().Game)
        {
            iTexture = aTexture;
            iDrawLevel = aDrawLevel;
            iAnimationList = new Dictionary<String, AnimationList>();
            iCurrentAnimationList = null;
            // Set the positon of the sprite here
            iPosition = new Vector2(0, 0);
            // Starts as completed and stationary, so no animation or movement is pending before
            // the first SetAnimation or MoveTo.
            iAnimationCompleted = true;
            iStationary = true;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if aName is already registered.
        /// </summary>
        public void AddAnimation(String aName, AnimationList aList)
        {
            iAnimationList.Add(aName, aList);
        }

        /// <summary>
        /// aName must have been added with AddAnimation, or the indexer throws
        /// KeyNotFoundException. Completion is cleared until the new list reports its end.
        /// </summary>
        public void SetAnimation(String aName)
        {
                 iCurrentAnimationList = iAnimationList[aName];
                iAnimationCompleted = false;
        }

        /// <summary>
        /// Nothing is drawn until SetAnimation has been called. SBatch must be set before a draw
        /// happens.
        /// </summary>
        public override void Draw(GameTime aGameTime)
		{
            if (iCurrentAnimationList != null)
            {
                Boolean lEnded = false;
                float lScale = 1.0f;
                float lRotate = 0.0f;

                // Get the next part of the sprite sheet
                Rectangle lRect =iCurrentAnimationList.GetFrame(ref lEnded, ref lScale, ref lRotate);

                // Paint this onto the screen                
                SBatch.Draw(iTexture, iPosition, lRect, Color.White, lRotate, iOrigin, lScale,
                            SpriteEffects.None, iDrawLevel);
                // Refreshed on every draw from GetFrame, so AnimationCompleted reflects the latest
                // frame drawn.
                iAnimationCompleted = lEnded;
            }
        }

        /// <summary>
        /// Starting from whatever location and whatever velocity this item is already travelling, move to parameter location
        /// under the influence of aAcceleration and at the pixel:metres ratio aMetresPerPixel
        /// </summary>
        /// <param name="aX"></param>
        /// <param name="aY"></param>
        /// <param name="aStartVelocity"></param>
        /// <param name="aAcceleration"></param>
        /// <param name="aMetresPerPixel"></param>
		public Boolean MoveTo(UInt32 aX, UInt32 aY, float aStartVelocity, float aAcceleration, float aMetresPerPixel, Boolean aResetToStationary)
		{
			// Becomes true only on the call that reaches or passes the target.
			Boolean lStationary = false;

			//If we've only just started moving
			if (iStationary == true)
			{
				// A movement begins only while stationary. Velocity, start time and start position
				// are captured once, and later calls measure from them, not from the current
				// position.
				iStationary = false;
				iVelocity = aStartVelocity; //Starting velocity
				iMovementStartTime = PlayerTime.GetInstance().ElapsedTime;
				iStartPosition = iPosition;
			}

			Vector2 lDestinationPos = new Vector2((float)aX, (float)aY);
			Vector2 lDistanceToMove = lDestinationPos - iStartPosition;

			//Calculate how far to move from current position
			float lSmallestDistanceToDestination = lDistanceToMove.Length(); 
			TimeSpan lTimeSinceMoveStarted = PlayerTime.GetInstance().ElapsedTime - iMovementStartTime; 
			float lTimeSinceMoveStartedSecs = (float)lTimeSinceMoveStarted.TotalMilliseconds/1000;   
			float lVelocity = iVelocity + aAcceleration * (lTimeSinceMoveStartedSecs);       //Doing the axe calc again
			float lMetresToMove = lVelocity * lTimeSinceMoveStartedSecs;    //Metres = (metres/second)*seconds
			// Example: start velocity 0, acceleration 9.8 and 0.5 s elapsed give velocity 4.9 and
			// 2.45 metres. At 0.1 metres per pixel that is 24 pixels, since the cast truncates.
			UInt32 lPixelsToMove = (UInt32)(lMetresToMove / aMetresPerPixel);

			lDistanceToMove.Normalize();
			lDistanceToMove *= (float)lPixelsToMove; 

			//Have we reached our destination? or just moved past it
			if (lDistanceToMove.Length() >= lSmallestDistanceToDestination)  
			{
				lStationary = true;
				// With aResetToStationary false, the next MoveTo keeps the old start time,
				// position and velocity instead of starting a new movement.
				iStationary = aResetToStationary;
				iPosition.X = (float)aX;   //so that we definitely end up in the right square
				iPosition.Y = (float)aY;
			}
			else
			{
				iPosition = iStartPosition + lDistanceToMove;
			}
			return lStationary;
		}
	}
}

/*
 * Exit door for a level. When its animations are defined, it registers itself as the level's
 * ExitDoor and shows the closed frame for every state until OpenDoor switches to the open frame.
 * OpenDoor also plays a wooden-door sound and latches iDoorOpen. Gravity is off, the door scores
 * 0, and selecting it never returns true; it only raises NextLevelSelected once the door is open.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RubbleTrouble.Audio;
using RubbleTrouble.Levels;


namespace RubbleTrouble.Graphics
{
    //================================================================================================
    // class Door
    //================================================================================================
    public class Door : GridObject
    {
		private bool	iDoorOpen;	//whether the door is open
		private bool	iCheatMode; //only for testing purposes
        /// <summary>
        /// Raised by Selected when the door is open or iCheatMode is set; the public setter lets
        /// other code clear it again.
        /// </summary>
        private bool iNextLevelSelected;

        public bool DoorOpen
        {
            get { return iDoorOpen; }
        }

        #region constructor
        public Door(RubbleTrouble.Levels.Level aLevel)
            : base(aLevel)
        {
            iCheatMode = false;
            iDoorOpen = false;
            iNextLevelSelected = false;
        }
        #endregion

        public bool NextLevelSelected
        {
            get { return iNextLevelSelected; }
            set { iNextLevelSelected = value; }
        }

        #region animations
        //dont need to change the animation frame when switching between states
        protected override void DefineAnimation()
        {
            List<Rectangle> lFramesClosed = new List<Rectangle>();
            List<AnimationList.AnimationStruct> lFramesOpening = new List<AnimationList.AnimationStruct>();
            Rectangle lRectFC;
            Rectangle lRectFO;
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["DOOR"], out lRectFC))
            {
                lFramesClosed.Add(lRectFC);
                AnimationList lAnimation = new AnimationList(lFramesClosed, 0);
                AddAnimation("DOORCLOSED", lAnimation);
            }
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["DOOROPEN"], out lRectFO))
            {
                lFramesOpening.Add(new AnimationList.AnimationStruct(lRectFO, 1.0f, 0.0f));
                // The open animation is built from an AnimationStruct frame rather than a plain
                // rectangle, and passes 80 where the closed animation passes 0.
                AnimationList lAnimation = new AnimationList(lFramesOpening, 80);
                AddAnimation("DOOROPEN", lAnimation);
            }
                    
            // Animation setup has a side effect: the level learns its exit through this
            // assignment, and a later Door defining its animations on the same level replaces an
            // earlier one.
            iLevel.ExitDoor = this;

        }

        public override void PlaySelectedAnimation()
        {
            SetAnimation("DOORCLOSED");
        }

        public override void PlayStaticAnimation()
        {
            SetAnimation("DOORCLOSED");
        }

        public override void PlayFallingAnimation()
        {
            SetAnimation("DOORCLOSED");
        }

        public override void PlayRemoveFromScreenAnimation()
        {
            SetAnimation("DOORCLOSED");
        }

        #endregion

        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            return (aObject is Door);
        }

        public void OpenDoor()
        {
            // The guard means repeat calls neither restart the open animation nor replay the
            // sound.
            if (!iDoorOpen)
            {
                SetAnimation("DOOROPEN");
                iDoorOpen = true;
                AudioPlayer.GetInstance().PlayOpenWoodenDoorSound();
            }
        }

        protected override void DefineVelocityAndGravity()
        {
            // Only the inherited gravity flag is switched off; no velocity is set for the door.
            iGravityEffect = false;
        }
        

        #region implementation of abstract functions

        #region selection logic
        public override bool CanSelect(PlayerData aPlayer)
        {
            return true;
        }
         
        /// <summary>
        /// Returns false in every case. Its only effect is raising NextLevelSelected while the door
        /// is open or iCheatMode is set.
        /// </summary>
        public override bool Selected(PlayerData aPlayer)
        {
            if (iDoorOpen || iCheatMode)
            {
                NextLevelSelected = true;
            }
            return false;
        }

        public override void Cancel()
        {

        }

        public override bool SetMoving()
        {
            return false;
        }

        public override bool SelectionRulesOk()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// The door awards no points through GetScore.
        /// </summary>
        public override uint GetScore()
        {
            return 0;
        }

        public override void PlayLandedSoundFX()
        {

        }

        public override string GetScoreAwarded()
        {
            // Formats the inherited ScoreAwarded value, which is separate from the 0 that GetScore
            // returns.
            return ScoreAwarded.ToString();
        }
        #endregion
    }
}

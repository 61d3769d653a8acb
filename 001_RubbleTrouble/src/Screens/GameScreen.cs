using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.ScreenContol;
using SolveLin;
using SolveLin.Services;
using SolveLin.Time;
using RubbleTrouble.Graphics.Strings;
using RubbleTrouble.Menus;
using RubbleTrouble.Levels;
using RubbleTrouble.Audio;
using RubbleTrouble.Controls;

namespace RubbleTrouble.Screens
{
    /// <summary>
    /// The screen that gets updated and drawn when the main game
    /// is in session
    /// </summary>
    public class GameScreen : ScreenView, IMenuStateMachine
    {
        /// <summary>
        /// Constant value for maximum scroll speed
        /// </summary>
        private const Int32 iMaxScrollSpeed = 100;

        /// <summary>
        /// Delay from completing a level, to transition to the next
        /// level view
        /// </summary>
        private const Int32 iCompletionDelay = 2000;

        /// <summary>
        /// Game service objects reference
        /// </summary>
        private GameServicesObjects iGSO;

        /// <summary>
        /// The level for this game play screen.
        /// </summary>
        private Level iLevel;

        /// <summary>
        /// The program font
        /// </summary>
        private SpriteFont iFont;

        /// <summary>
        /// Level number that is currently being played
        /// </summary>
        private UInt32 iLevelNumber = 1;

        /// <summary>
        /// This is the player's data
        /// </summary>
        private PlayerData iPlayer1Data;

        /// <summary>
        /// This is the player's data
        /// </summary>
        private PlayerData iPlayer2Data;

        /// <summary>
        /// Incoming transition image background
        /// </summary>
        private Texture2D iTransitionInTexture;

        /// <summary>
        /// Paused background image
        /// </summary>
        private Texture2D iPausedImage;

        /// <summary>
        /// The frame used to draw the paused image
        /// </summary>
        private Rectangle iPausedFrame;

        /// <summary>
        /// The width of the window
        /// </summary>
        private Int32 iScrollInWidth = 1;

        /// <summary>
        /// Rectangle (frame for the background texture) that scrolls in
        /// from the left viewpoint
        /// </summary>
        private Rectangle iScrollInRectangle;

        /// <summary>
        /// Rectangle (frame for the background texture) that scrolls off the
        /// screen
        /// </summary>
        private Rectangle iScrollOutRectangle;

        /// <summary>
        /// The width of the window
        /// </summary>
        private Int32 iScrollOutWidth;

        /// <summary>
        /// The position in which to draw the scroll in texture.
        /// </summary>
        private Vector2 iScrollInPosition;

        /// <summary>
        /// The position in which to draw the scroll out texture
        /// </summary>
        private Vector2 iScrollOutPosition;

        /// <summary>
        /// Frames per second (current scroll speed)
        /// </summary>
        private Int32 iCurrentScrollSpeed;

        /// <summary>
        /// Paused menu
        /// </summary>
        private Menu iPausedMenu;

        /// <summary>
        /// Flag to skip level and continue (play) from subsequent level.
        /// </summary>
        private Boolean iContinue;

        /// <summary>
        /// Flag to indicate that the score should be assessed and possibly placed
        /// in high scores
        /// </summary>
        private Boolean iCheckScoreTable;

        /// <summary>
        /// Indicates that the level has completed
        /// </summary>
        private Boolean iLevelComplete;

        /// <summary>
        /// Indicates the time from entering a level
        /// </summary>
        private TimeSpan iElapsedGameTime;

        /// <summary>
        /// Level complete pause time
        /// </summary>
        private TimeSpan iLevelCompleteTime = TimeSpan.Zero;

        /// <summary>
        /// Level complete string
        /// </summary>
        private FontString iCompleteString;

        /// <summary>
        /// Game over string
        /// </summary>
        private FontString iGameOverString;

        /// <summary>
        /// When the level is completed but there is some spare time 
        /// on the clock
        /// </summary>
        private FontString iHurryUpString;

        /// <summary>
        /// Indicates that the player is running out of time so
        /// the hurry up string can be written and displayed to the screen
        /// </summary>
        private Boolean iTimeShortWarning;

        /// <summary>
        /// Audio player
        /// </summary>
        private AudioPlayer iAudioPlayer;

        /// <summary>
        /// CheckScoreTable property accessor
        /// </summary>
        public Boolean CheckScoreTable
        {
            get { return iCheckScoreTable; }
            set { iCheckScoreTable = value; }
        }

        /// <summary>
        /// Continue property accessor
        /// </summary>
        public Boolean Continue
        {
            get { return iContinue; }
            set { iContinue = value; }
        }

         /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aStateMachine">State machine reference</param>
        public GameScreen(IViewStateMachine aStateMachine) :
            base(aStateMachine)
        {
            // Retain the game service objects
            iGSO = GameServicesObjects.GetInstance();

            // Get hold of the audio player
            iAudioPlayer = AudioPlayer.GetInstance();

            // Create the player's data
            iPlayer1Data = new PlayerData();
            iPlayer2Data = null;
        }

        /// <summary>
        /// Virtual draw function
        /// </summary>
        /// <param name="aGameTime">The game time data</param>
        public override void Draw(GameTime aGameTime)
        {
            // Select a drawing procedure based
            // upon the state of this screen
            switch (iScreenState)
            {
                // Main game screen
                case ScreenStates.eNormalUpdate:

                    if (iLevel != null)
                    {
                        // Clear the screen
                        iGSO.Graphics.GraphicsDevice.Clear(Color.Black);

                        if (iPausedMenu != null)
                        {
                            SpriteBatch lBatch = iGSO.SpriteBatch;

                            // Draw the paused screen
                            lBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

                            // Draw the paused image (again at a lower priority)
                            lBatch.Draw(iPausedImage, iPausedFrame, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, Level.iBackgroundLayer);

                            // Draw the active menu
                            iPausedMenu.Draw(aGameTime);

                            lBatch.End();
                        }
                        else
                        {
                            // Draw the level
                            iLevel.Draw(aGameTime);
                        }
                    }

                    break;

                // Transition in
                case ScreenStates.eTransitionIn:

                    if (iTransitionInTexture != null)
                    {
                        SpriteBatch lBatch = SolveLin.Services.GameServicesObjects.GetInstance().SpriteBatch;
                        lBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                        // Clear the screen
                        iGSO.Graphics.GraphicsDevice.Clear(Color.Black);

                        // Draw the background texture in two pieces, one from the 
                        // incoming background image, and one from the outgoing background image
                        if (iTransitionInTexture != null)
                        {
                            lBatch.Draw(iTransitionInTexture, iScrollInPosition, iScrollInRectangle, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, Level.iBackgroundLayer);
                        }
                        if (iTransitionOutTexture != null)
                        {
                            lBatch.Draw(iTransitionOutTexture, iScrollOutPosition, iScrollOutRectangle, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, Level.iBackgroundLayer );
                        }

                        lBatch.End();
                    }

                    break;
            }
        }

        /// <summary>
        /// Makes this screen no longer paused, allowing the level to be updated
        /// and drawn again
        /// </summary>
        public void UnPauseScreen()
        {
            // Indicate that the screen is in play
            iLevel.Status = Level.LevelStatus.PLAYING;

            // An unpaused screen means there is no longer
            // a menu to draw (overlayed with the paused image)
            iPausedMenu = null;

            // No low time warning if unpaused
            iTimeShortWarning = false;
        }

        /// <summary>
        /// Sets the flag that tells the player's that their clock
        /// is ticking or otherwise
        /// </summary>
        /// <param name="aFlag">True if plyer clocks are ticking</param>
        public void SetPlayerClockTickingFlag(Boolean aFlag)
        {
            // Set the flags
            if (iPlayer1Data != null)
            {
                iPlayer1Data.ClockTicking = aFlag;
            }
            if (iPlayer2Data != null)
            {
                iPlayer2Data.ClockTicking = aFlag;
            }
        }

        /// <summary>
        /// Stops all sounds that indicate points are being awarded
        /// </summary>
        public void StopPointsAwardSounds()
        {
            // Stop the points awarded sound
            iAudioPlayer.StopPointsAwardSound();
        }

        /// <summary>
        /// Sets the initial position of the scroll out texture.
        /// </summary>
        public void SetScrollOutSettings()
        {
            // Make sure the scroll out texture is valid
            if (iTransitionOutTexture != null)
            {
                // Set up the position (starting at the left hand corner of the screen)
                iScrollOutWidth = iTransitionOutTexture.Width;
                iScrollOutRectangle = new Rectangle(0, 0, iTransitionOutTexture.Width, iTransitionOutTexture.Height);
                iScrollOutPosition = new Vector2(0, 0);
            }
        }

        /// <summary>
        /// Restart the current level
        /// </summary>
        public void RestartLevel()
        {
            // Store the restart level
            iPlayer1Data.RestartLevel();
            iLevelNumber = iPlayer1Data.CurrentLevel;

            // Restart current level
            iLevel = CreateNewLevel();

            // Initalise first screen state
            iLevelComplete = false;
            iScreenState = ScreenStates.eNormalUpdate;

            // Make sure the game over music stopped
            AudioPlayer.GetInstance().StopGameOverTune();
        }

        /// <summary>
        /// Virtual updated procedure
        /// </summary>
        /// <param name="aGameTime">Game time information</param>
        protected override void ScreenUpdate( GameTime aGameTime )
        {
            // Verify the valid level for this screen
            if (iLevel != null)
            {
                // Update the level
                iLevel.Update(aGameTime);

                // Check the current level, and see if the game play has been won, lost etc
                if (iLevelComplete == false)
                {
                    // Default all those many status states
                    Level.LevelStatus lLevelStatus = Level.LevelStatus.PLAYING;

                    // End the game if the window becomes deactivated. This prevents continued
                    // playing when the user has decided to switch away from this app
                    if (iGSO.Game.IsActive == false)
                    {
                        iLevel.Status = Level.LevelStatus.PAUSED;
                    }

                    // Query the level for its current status - only update
                    // it when it is not paused
                    lLevelStatus = iLevel.GetLevelStatus(aGameTime);

                    // Determine its status and take appropriate action
                    switch (lLevelStatus)
                    {
                        // Level complete
                        case Level.LevelStatus.COMPLETE:

                            // Stop any and all audio that would continue into the
                            // completion tune (there is no other audio to stop as no monsters)
                            // exist when a level is completed
                            iAudioPlayer.StopClockTickingSound();
                            SetPlayerClockTickingFlag(false);
                            StopPointsAwardSounds();

                            // Play the completed tune
                            iAudioPlayer.PlayCompletedTune();

                            // Indicate completed level
                            iLevelComplete = true;

                            // Retain when the level was completed
                            iLevelCompleteTime = aGameTime.TotalGameTime;
                            iLevelNumber++;

                            // Reset the completed message and place it on screen
                            iCompleteString.ResetAnimation();
                            iLevel.AddToDrawStringList(iCompleteString);

                            // Make sure the newly added string gets updated before next frame draw
                            iLevel.Update(aGameTime);

                            break;

                        // Game over
                        case Level.LevelStatus.GAME_OVER:

                            // Stop the timer ticking sound
                            iAudioPlayer.StopClockTickingSound();
                            SetPlayerClockTickingFlag(false);
                            StopPointsAwardSounds();

                            // Need to empty normal music queue and play a game over tune instead
                            iAudioPlayer.PlayGameOverTune();

                            // Indicate complete level
                            iLevelComplete = true;

                            // Retain when the level was completed
                            iLevelCompleteTime = aGameTime.TotalGameTime;

                            // Add the game over wording
                            iGameOverString.ResetAnimation();
                            iLevel.AddToDrawStringList(iGameOverString);
                    
                            // Make sure the newly added string gets updated before next frame draw
                            iLevel.Update(aGameTime);

                            break;

                        // Level completed - but time remaining indicates "Hurry Up"
                        case Level.LevelStatus.TIME_SHORT:

                            // Note: warning can only be played once
                            if (iTimeShortWarning == false)
                            {
                                // Load font string for warning
                                iHurryUpString.ResetAnimation();
                                iLevel.AddToDrawStringList(iHurryUpString);
                                iTimeShortWarning = true;

                                // Start clock ticking sound
                                iAudioPlayer.PlayClockTickingSound();
                                SetPlayerClockTickingFlag(true);
                            }

                            break;

                        // Console still playing the level
                        case Level.LevelStatus.PLAYING:

                            // Make sure the sound indicating short time does not get
                            // re-played.
                            iTimeShortWarning = false;

                            // Stop the timer ticking sound
                            iAudioPlayer.StopClockTickingSound();
                            SetPlayerClockTickingFlag(false);

                            break;

                        // Paused
                        case Level.LevelStatus.PAUSED:

                            // Check if the menu has been paused
                            if (iPausedMenu == null)
                            {
                                // Stop the clock ticking sound
                                iAudioPlayer.StopClockTickingSound();

                                // Capture paused
                                iPausedImage = CreatePausedImage(aGameTime);

                                // Set the paused screen here
                                iPausedMenu = new PauseMenu(this, // Menu machine
                                    this, // Screen
                                    iPlayer1Data.Control, // Player 1 control
                                    null, // Player 2 control
                                    0f);
                            }

                            break;

                    } // End checking of level status

                    // Check if the menu has been updated
                    if (iPausedMenu != null)
                    {
                        // Update the paused menu
                        iPausedMenu.Update(aGameTime);
                    }
                    else
                    {
                        // Increment the current player time by
                        // the current level time
                        SolveLin.Time.PlayerTime.GetInstance().IncrementTime(aGameTime);
                    }
                }
                else
                {
                    // Increment the current player time by
                    // the current level time
                    SolveLin.Time.PlayerTime.GetInstance().IncrementTime(aGameTime);

                    // Level has been complete, check to see
                    // if either a few seconds has elapsed (to allow the user
                    // to see the "complete" message, or a game over has
                    // happened.
                    TimeSpan difference = aGameTime.TotalGameTime - iLevelCompleteTime;
                    if (difference.TotalMilliseconds > iCompletionDelay)
                    {
                        // Check if the game is over
                        if (iLevel.GetLevelStatus(aGameTime) == Level.LevelStatus.GAME_OVER)
                        {
                            // Pause the level here (stops updating and provides for onscreen paused dialog)
                            iLevel.Status = Level.LevelStatus.PAUSED;

                            // Capture paused
                            iPausedImage = CreatePausedImage(aGameTime);

                            // Game over menu
                            iPausedMenu = new GameOverMenu(this, // Menu machine
                                this, // Screen
                                iPlayer1Data.Control, // Player 1 control
                                null, // Player 2 control
                                0f);

                            // This needs removing so that the game over update does not
                            // re-trigger
                            iLevelComplete = false;
                        }
                        else
                        {
                            // Prepare for the transition out to the next level
                            // Need to "take a picture" of the level for use in transition out
                            iTransitionOutTexture = iLevel.CreateBackgroundTexture(null, null, aGameTime); 

                            // Set up the position for scrolling off the screen
                            iScrollOutWidth = iTransitionOutTexture.Width;
                            iScrollOutRectangle = new Rectangle(0, 0, iTransitionOutTexture.Width, iTransitionOutTexture.Height);
                            iScrollOutPosition = new Vector2(0, 0);

                            // Indicate that a transition will happen in the next screen
                            // state update
                            iScreenState = ScreenStates.eTransitionIn;

                            // Need to set the level to null, so that the next update
                            // of the state, creates a new level
                            iLevel = null;

                            // Indicate not level complete
                            iLevelComplete = false;
                        }
                    }
                }
            }
        } // End of ScreenUpdate(GameTime aGameTime)

        /// <summary>
        /// Virtual transition out update
        /// </summary>
        /// <param name="aGameTime">The game time object</param>
        /// <returns>True if the transition out has completed</returns>
        protected override Boolean TransitionOutUpdate(GameTime aGameTime)
        {
            // This is only active if not in trial mode.
            if ((iCheckScoreTable == true) && (iGSO.TrialMode == false))
            {
                // Grab the high method and see if the score exists in the
                // high scores list
                HighScoresScreen lScreen = (HighScoresScreen)EventTransitionMap.GetInstance().GetScreenView(3);
                if (lScreen.NewScore((Int32)iPlayer1Data.Score))
                {
                    TransitionEvent(3);
                }

                // Reset the player data
                iPlayer1Data.ResetData();
            }

            // No other transition out activity after saving the high score
            return true;
        }

        /// <summary>
        /// Virtual transition in update
        /// </summary>
        /// <param name="aGameTime">Game time information</param>
        /// <returns>True if the transition in has ceased</returns>
        protected override Boolean TransitionInUpdate(GameTime aGameTime)
        {
            Boolean lRetVal = true;

            // Check if the level doesn't exist
            if (iLevel == null)
            {
                // Need to create a level
                iLevel = CreateNewLevel();

                // Take a picture of the level for transition
                iScreenState = ScreenStates.eTransitionIn;

                // Initialise the scroll in parameters
                iScrollInWidth = 1;
                iTransitionInTexture = iLevel.CreateBackgroundTexture(null, null, aGameTime); // Now in "transition" mode
                iScrollInRectangle = new Rectangle(0, 0, 1, iTransitionInTexture.Height);
                iScrollInPosition = new Vector2(iTransitionInTexture.Width, 0);
            }

            // Check that scrolling in is necessary
            if (iTransitionInTexture != null)
            {
                // Update the scrolling rate, check when
                // the texture has been full scrolled in
                iScrollInRectangle.Width = (iScrollInWidth += iCurrentScrollSpeed);
                iScrollInPosition.X -= iCurrentScrollSpeed;
                lRetVal = (iScrollInWidth > iTransitionInTexture.Width);
            }

            // Scroll the background texture to the right off the screen
            if (iTransitionOutTexture != null)
            {
                // Update the scrolling parameters
                iScrollOutRectangle.X += iCurrentScrollSpeed;
                iScrollOutRectangle.Width = (iScrollOutWidth -= iCurrentScrollSpeed);

                // Determine if the scrolling has finished
                lRetVal = (iScrollOutWidth <= 0);
            }

            // Increment the current scroll speed
            iCurrentScrollSpeed++;
            iCurrentScrollSpeed = Math.Min(iMaxScrollSpeed, iCurrentScrollSpeed);

            // Check if the transition in has finished
            // if so release textures and return true, unless "game over" then
            // return false to keep the game over info alive
            if (lRetVal == true)
            {
                // Make sure the "game over" tune finishes
                // Need to empty normal music queue and play a game over tune instead
                iAudioPlayer.StopGameOverTune();
                iAudioPlayer.StopCompletedTune();

                // Clear out
                iCurrentScrollSpeed = 0;
            }

            return lRetVal;
        } // End of TransitionInUpdate

        /// <summary>
        /// Loads this screen's content
        /// </summary>
        protected override void LoadScreenContent()
        {
            // Indicate that the score table should not be checked
            CheckScoreTable = false;

            // Load the font
            iFont = iGSO.Game.Content.Load<SpriteFont>("InGamePlayFont");

            // Initalise the scoring font
            ScoringFont.InitialiseScoringFont();

            // Reset the player data
#if XBOX
            iPlayer1Data.Initialise(iFont, new XboxControl());
#else
            iPlayer1Data.Initialise(iFont, new MouseControl());
#endif
            if (Continue == true)
            {
                if (iPlayer1Data.RestartLevel() == true)
                {
                    // Set the current level to whatever is stored in the restart level
                    // parameter
                    iLevelNumber = iPlayer1Data.CurrentLevel;
                }
                else
                {
                    // No record of the restart level, so reset all data
                    iPlayer1Data.ResetData();
                }
            }
            else
            {
                iPlayer1Data.ResetData();
            }

            // Setup the location of the string about completion
            Vector2 lCompletionLocation = new Vector2(iGSO.Graphics.GraphicsDevice.Viewport.Width / 2, iGSO.Graphics.GraphicsDevice.Viewport.Height / 2);
            iCompleteString = new FontString(iFont, "Complete!!", 0, 0);
            iCompleteString.SetXY((Int32)lCompletionLocation.X, (Int32)lCompletionLocation.Y);

            // Create an animation for the "complete" string
            List<FontStringAnimationFrame> lAnimationFrames = new List<FontStringAnimationFrame>();
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 100, Color.White, 3000));
            FontStringAnimationList lAnimationList = new FontStringAnimationList(lAnimationFrames);
            lAnimationList.SetScaleRotation(-1, 0);
            iCompleteString.AddAnimationList(lAnimationList);

            // Level "game over"
            iGameOverString = new FontString(iFont, "Out of Time!", 0, 0);
            iGameOverString.SetXY((Int32)lCompletionLocation.X, (Int32)lCompletionLocation.Y);
            lAnimationFrames = new List<FontStringAnimationFrame>();
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 100, Color.White, 3000));
            lAnimationList = new FontStringAnimationList(lAnimationFrames);
            lAnimationList.SetScaleRotation(-1, 0);
            iGameOverString.AddAnimationList(lAnimationList);       

            // Level completed - "hurry up !"
            iHurryUpString = new FontString(iFont, "Hurry Up!", 0, 0);
            iHurryUpString.Origin = Vector2.Zero;
            iHurryUpString.SetXY(iGSO.Graphics.GraphicsDevice.Viewport.Width, (Int32)(iGSO.WindowSize.W / 2) - iMaxScrollSpeed);
            lAnimationFrames = new List<FontStringAnimationFrame>();
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 5.0f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.9f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.8f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.7f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.6f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.5f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.6f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.7f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.8f, Color.DeepSkyBlue, 30));
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 4.9f, Color.DeepSkyBlue, 30));
            lAnimationList = new FontStringAnimationList(lAnimationFrames);
            lAnimationList.AddMovementVectors(new Vector2(-(iGSO.Graphics.GraphicsDevice.Viewport.Width + 500), 0), 10.0f, 0.5f);
            iHurryUpString.AddAnimationList(lAnimationList);

            // Initiaise the elapsed time for the player
            iElapsedGameTime = TimeSpan.Zero;

            // Set up the paused image frame
            iPausedFrame = new Rectangle(0, 0, iGSO.Graphics.GraphicsDevice.Viewport.Width, iGSO.Graphics.GraphicsDevice.Viewport.Height);
        }

        /// <summary>
        /// Unload this screen's content
        /// </summary>
        protected override void UnloadScreenContent()
        {
            // Release the level
            iLevel = null;

            // Release the font
            iFont = null;

            iLevelNumber = 1;

            iTransitionInTexture = null;

            iPausedMenu = null;

            iContinue = false;
        }

        /// <summary>
        /// Create a new level, ensuring that the number of the current level
        /// is never greater than the number of levels
        /// </summary>
        /// <returns>Returns a new level object</returns>
        protected Level CreateNewLevel()
        {
            // Local Variables
            Level lRetVal = null;

            // Check if full game level
            if (iGSO.TrialMode == false)
            {
                switch (iLevelNumber)
                {
                    case 1: // Easy level 1
                        lRetVal = new EasyLevel1(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 2: // Easy level 2
                        lRetVal = new EasyLevel2(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 3: // Easy level 3
                        lRetVal = new EasyLevel3(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 4: // Easy level 4
                        lRetVal = new EasyLevel4(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 5: // Easy level 5
                        lRetVal = new EasyLevel5(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 6: // Easy level 6
                        lRetVal = new EasyLevel6(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 7: // Easy level 7
                        lRetVal = new EasyLevel7(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 8: // Easy quick play
                        lRetVal = new EasyQuickPlay(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 9: // Medium level 1
                        lRetVal = new MediumLevel1(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 10: // Medium level 2
                        lRetVal = new MediumLevel2(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 11: // Medium level 3
                        lRetVal = new MediumLevel3(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 12: // Medium level 4
                        lRetVal = new MediumLevel4(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 13: // Medium level 5
                        lRetVal = new MediumLevel5(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 14: // Medium level 6
                        lRetVal = new MediumLevel6(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 15: // Medium level 7
                        lRetVal = new MediumLevel7(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 16:
                        lRetVal = new HardLevel1(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    default: // Restart to lowest level
                        lRetVal = new EasyLevel1(iPlayer1Data, iPlayer2Data, iFont);
                        iLevelNumber = 1;
                        break;
                }
            }
            else
            {
                switch (iLevelNumber)
                {
                    case 1: // Easy level 1
                        lRetVal = new EasyLevel1(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 2: // Easy level 3
                        lRetVal = new EasyLevel3(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 3: // Medium level 3
                        lRetVal = new MediumLevel3(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    case 4: // Easy level 5
                        lRetVal = new EasyLevel5(iPlayer1Data, iPlayer2Data, iFont);
                        break;
                    default: // Restart to lowest level
                        lRetVal = new EasyLevel1(iPlayer1Data, iPlayer2Data, iFont);
                        iLevelNumber = 1;
                        break;
                }
            }

            // Level number string that scrolls across the screen
            FontString lLevelString = null;
            if (iGSO.TrialMode == true)
            {
                lLevelString = new FontString(iFont, "Trial Level " + iLevelNumber, 0, 0);
            }
            else
            {
                lLevelString = new FontString(iFont, "Level " + iLevelNumber, 0, 0);
            }
            lLevelString.SetXY(iGSO.Graphics.GraphicsDevice.Viewport.Width, (Int32)iGSO.WindowSize.W - iMaxScrollSpeed);
            List<FontStringAnimationFrame> lAnimationFrames = new List<FontStringAnimationFrame>();
            lAnimationFrames.Add(new FontStringAnimationFrame(0.0f, 3.0f, Color.White, 30));
            FontStringAnimationList lAnimationList = new FontStringAnimationList(lAnimationFrames);
            lAnimationList.AddMovementVectors(new Vector2(-(iGSO.Graphics.GraphicsDevice.Viewport.Width + 500), 0), 40.0f, 0.0f);
            lLevelString.AddAnimationList(lAnimationList);
            lRetVal.AddToDrawStringList(lLevelString);

            // Up the level number to the players
            if (iPlayer1Data != null)
            {
                iPlayer1Data.SetStartLevelData(iLevelNumber);
            }
            if (iPlayer2Data != null)
            {
                iPlayer2Data.SetStartLevelData(iLevelNumber);
            }

            // Return the level
            return lRetVal;
        } // End of CreateNewLevel()

        /// <summary>
        /// Draws the level onto a texure so that it
        /// can be used as a background image for the paused display 
        /// </summary>
        /// <param name="aGameTime">Game time value</param>
        /// <returns>Returns a texture with the level drawn upon it</returns>
        private Texture2D CreatePausedImage(GameTime aGameTime)
        {
            // Release the previous paused image
            if (iPausedImage != null)
            {
                iPausedImage.Dispose();
            }

            // Retrieve the appropriate dimensions from the graphics device.
            PresentationParameters lPrepParams = iGSO.Graphics.GraphicsDevice.PresentationParameters;
            int lTargetWidth = lPrepParams.BackBufferWidth;
            int lTargetHeight = lPrepParams.BackBufferHeight;

            // Create a new rendertarget.
            RenderTarget2D renderTarget = new RenderTarget2D(
                iGSO.Graphics.GraphicsDevice,
                lTargetWidth,
                lTargetHeight);

            // Configure the graphics device to draw to the new render target,
            // then clear it to black.
            iGSO.Graphics.GraphicsDevice.SetRenderTarget(renderTarget);
            iGSO.Graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1, 0);

            // Now draw the level onto this
            Draw(aGameTime);

            // Configure the graphics device to draw to the real back buffer again.
            iGSO.Graphics.GraphicsDevice.SetRenderTarget(null);

            // Create the paused texture
            Texture2D lRetVal = new Texture2D(iGSO.Graphics.GraphicsDevice, renderTarget.Width, renderTarget.Height);

            // Get the pixels in the rendered screen
            Color[] lPixels = new Color[renderTarget.Width * renderTarget.Height];
            renderTarget.GetData<Color>(lPixels);
            renderTarget.Dispose();

            // Darken the image
            int lCurrentPixel = 0;
            foreach(Color lPixel in lPixels)
            {
                // Get the color of this pixel
                byte lColor = Math.Max(lPixel.R, (byte)0);
                lColor = Math.Max(lPixel.G, lColor);
                lColor = Math.Max(lPixel.B, lColor);

                // Capture only 30% of the intensity
                lColor -= (byte)((lColor * 70) / iMaxScrollSpeed);

                // Set the pixel element
                lPixels[lCurrentPixel++] = new Color(lColor, lColor, lColor, lPixel.A);
            }

            // Copy the pixels to the paused image
            lRetVal.SetData<Color>(lPixels);

            // Return the paused image
            return lRetVal;
        }

        #region IMenuStateMachine implementation

        /// <summary>
        /// Sets the current menu
        /// </summary>
        /// <param name="aMenu">The menu to set</param>
        public void SetCurrentMenu(Menu aMenu)
        {
            iPausedMenu = aMenu;
        }
        #endregion
    }
}

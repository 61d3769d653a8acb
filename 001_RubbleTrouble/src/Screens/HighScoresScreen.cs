using System;
using System.Collections.Generic;
using SolveLin.Graphics;
using SolveLin.ScreenContol;
using SolveLin.Time;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Controls;
using RubbleTrouble.Audio;
using RubbleTrouble.Graphics.Strings;
using SolveLin.Services;

namespace RubbleTrouble.Screens
{
    /// <summary>
    /// This is a screen that provides a mechanism for updating the new with the winner's name.
    /// </summary>
    public class HighScoresScreen : ScreenView
    {
        //
        // Screen layout definition constants.
        //
        private const string iNewScore = "________________";
        private const string iLetterSelectionString = "A B C D E F G H I J K L M N O P Q R S T U V W X Y Z  ";
        private const int iSpacingPixels = 5;
        private const int iTimeDelayMillisec = 100;

        //
        // Display frame measurements.
        Rectangle iMainFrame;
        Rectangle iBorderFrame;
        // Whether a new score name is being entered.
        private bool iEnterNewScore;

        //
        // Display values.
        //
        // The position of the selection string of letters.
        int iLetterPos;

        // The font used for the display of the list of letters that can be chosen.
        FontString iLetterSelectionFontString;

        // The font used for the display of the DONE string.
        FontString iDoneSelectionFont;

        // The status of whether the Done option has been selected.
        bool iDoneSelected;

        // The amount of pixels to move the letter string to select the next letter.
        int iScrollMeasurement;

        // The current letter position.
        int iLetterX;

        //
        // The High Score Table.
        HighScoreTable iHighScoreTable;

        // A flag signalling that a normal update cycle is occurring, or whether it is in
        // transition.
        private bool iNormalUpdate;

        // The class that provides a single point of access to the objects in the Game Services.
        private GameServicesObjects iGSO;

        // The background texture.
        Texture2D iBackgroundImage;

        // The text border texture.
        Texture2D iBorderImage;

        // A flag to store the sound FX state, as the screen cannot respond with notes being played.
        private bool iStoreSoundFlag;

        // The level used to produce a hall of fame display.
        RubbleTrouble.Levels.Level iDemoLevel;

        // This holds the score font objects that will appear on screen.
        private List<FontString> iFontScores;

        // The status of the current controller.
        SelectorControl iControl;

        // The High Score font.
        SpriteFont iHighScoreFont;

        // The x size of the high score table.
        int iHighScoreTableXSize;

        // The y size of the high score table.
        int iHighScoreTableYSize;

        // The index position to decrement from to view all the score items.
        int iTransitionIndex;

        // The position of the table in the centre of the screen.
        Vector2 iPosition;

        // The position of the enter name field adjusted to the table it belongs to.
        Vector2 iEnterNamePosition;

        // The start time for the transition.
        TimeSpan iTransitionStart;

        // A flag to handle the fact that the first iteration of the transition states has
        // not yet started.
        bool iFirst = true;

        // The arrow sprite that distinguishes the letter state from the DONE state.
        Graphics.Sprite2D iSelectorSprite;

        // This holds the font objects that will appear on screen.
        private List<FontString> iFonts;

        /// <summary>
        /// Gets or sets whether a new score name is being entered.
        /// </summary>
        public bool EnterNewScore
        {
            get { return iEnterNewScore; }
            set { iEnterNewScore = value; }
        }


        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="aStateMachine">The object that manages the view states.</param>
        public HighScoresScreen(IViewStateMachine aStateMachine) :
            base(aStateMachine)
        {
            iGSO = GameServicesObjects.GetInstance();

#if XBOX
            iControl = new XboxControl();
#else
            iControl = new KeyboardControl();
#endif

            iHighScoreTable = new HighScoreTable();
            iHighScoreTable.LoadHighScoreTable();
        }

        /// <summary>
        /// Standard RubbleTrouble.Levels.Level Draw().
        /// </summary>
        public override void Draw(GameTime aGameTime)
        {
            iGSO.Graphics.GraphicsDevice.Clear(Color.Black);

            SpriteBatch spriteBatch = GameServicesObjects.GetInstance().SpriteBatch;

            // Begin the total sprite implementation following order guidelines.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            // The box around the score entry display.
            spriteBatch.Draw(iBorderImage, iBorderFrame, null, Color.White, 0f, Vector2.Zero,
                SpriteEffects.None, 1f);

            // Display the level grey scale image.
            iDemoLevel.Draw(aGameTime);

            // The scores box.
            spriteBatch.Draw(iBackgroundImage, iMainFrame, null, Color.White, 0f, Vector2.Zero,
                SpriteEffects.None, Levels.Level.iBackgroundLayer);

            foreach (FontString item in iFontScores)
            {
                item.Draw(aGameTime);
            }

            foreach (FontString item in iFonts)
            {
                item.Draw(aGameTime);
            }

            // Check if a new score is being entered.
            if (iEnterNewScore && iNormalUpdate)
            {
                iLetterSelectionFontString.Draw(aGameTime);
                iDoneSelectionFont.Draw(aGameTime);
                iSelectorSprite.Draw(aGameTime);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Update handling the xbox controller input.
        /// </summary>
        /// <param name="aGameTime">the game time</param>
        protected override void ScreenUpdate(GameTime aGameTime)
        {
            // Signal that a normal update cycle is occurring.
            iNormalUpdate = true;

            // Update the background level.
            iDemoLevel.Update(aGameTime);

            // Set the music.
            AudioPlayer.GetInstance().PlayTitleTrack();

            // Access object to ease future access.
            PlayerTime lPlayerTime = PlayerTime.GetInstance();
            // Update all font strings.
            foreach (FontString item in iFontScores)
            {
                item.Update(lPlayerTime.ElapsedTime);
            }
            foreach (FontString item in iFonts)
            {
                item.Update(lPlayerTime.ElapsedTime);
            }
            lPlayerTime.IncrementTime(aGameTime);

            // Get any info from the controller.
            SelectorControl.ButtonSelectionType lButton = SelectorControl.ButtonSelectionType.NULL;
            SelectorControl.MovementDirectionType lMovement = SelectorControl.MovementDirectionType.NULL;
            iControl.GetMovement(aGameTime, ref lMovement, ref lButton);

            // Check for selection.
            if (lButton == SelectorControl.ButtonSelectionType.SELECT)
            {
                if (!iEnterNewScore || iDoneSelected)
                {
                    if (iEnterNewScore)
                    {
                        // Rename the NewScore table entry with the new name.
                        RenameName();
                    }

                    // Transition to the titles screen.
                    InitialiseTransitionOut();
                    TransitionEvent(1);
                }
                else
                {
                    // A letter has been selected.
                    string lSelectedLetter = iLetterSelectionString.Substring(iLetterPos * 2, 1);
                    SelectLetter(lSelectedLetter);
                }
            }

            // Check if in High Score update activity.
            if (iEnterNewScore)
            {
                if (!iDoneSelected)
                {
                    // Is the Remove special letter selected?
                    if (lButton == SelectorControl.ButtonSelectionType.CANCEL)
                    {
                        RemoveLetter();
                    }

                    // Move the letters to make life simple.
                    if (lMovement == SelectorControl.MovementDirectionType.EAST)
                    {
                        iLetterPos++;

                        // Check whether we've hit the end.
                        iLetterPos = Math.Min(iLetterPos, iLetterSelectionString.Length / 2);
                    }
                    else if (lMovement == SelectorControl.MovementDirectionType.WEST)
                    {
                        iLetterPos--;

                        // Check whether we've hit the end.
                        iLetterPos = Math.Max(iLetterPos, 0);
                    }
                    else if (lMovement == SelectorControl.MovementDirectionType.SOUTH)
                    {
                        iDoneSelected = true;
                    }

                    // Measure the letter position to select the appropriate letter.
                    Vector2 lOffsetPos = Vector2.Zero;
                    if (iLetterPos > 0)
                    {
                        string lMeasurementString = iLetterSelectionString.Substring(0,
                            ((iLetterPos - 1) * 2) + 2);
                        lOffsetPos = iHighScoreFont.MeasureString(lMeasurementString);
                    }

                    Vector2 lPosition = iLetterSelectionFontString.Position;
                    lPosition.X = iGSO.Graphics.GraphicsDevice.Viewport.Width / 2 -
                        (int)lOffsetPos.X;
                    iLetterSelectionFontString.Position = lPosition;

                    iLetterSelectionFontString.Colour = Color.White;
                    iDoneSelectionFont.Colour = Color.Cyan;
                }
                else
                {
                    iLetterSelectionFontString.Colour = Color.Cyan;
                    iDoneSelectionFont.Colour = Color.White;

                    // Move up to a new letter.
                    if (lMovement == SelectorControl.MovementDirectionType.NORTH)
                    {
                        iDoneSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// The standard transition out state.
        /// </summary>
        /// <param name="aGameTime">The current game time.</param>
        /// <returns>true to indicate completion. false for a running update.</returns>
        protected override bool TransitionOutUpdate(GameTime aGameTime)
        {
            return TransitionInUpdate(aGameTime);
        }

        /// <summary>
        /// The standard transition in state.
        /// </summary>
        /// <param name="aGameTime">The current game time.</param>
        /// <returns>true to indicate completion. false for a running update.</returns>
        protected override bool TransitionInUpdate(GameTime aGameTime)
        {
            // Signal that a normal update cycle is occurring.
            iNormalUpdate = false;

            // Update player time to prepare for the updates.
            PlayerTime lPlayerTime = PlayerTime.GetInstance();
            lPlayerTime.IncrementTime(aGameTime);

            bool lTransitionDone = false;
            int lItemsComplete = 0;
            for (int i = iTransitionIndex; i < iFontScores.Count; i++)
            {
                FontString lItem = iFontScores[i];

                // Check if for the first item if it is hidden or not updating.
                if (lItem.Hidden || !lItem.Updating)
                {
                    lItem.Hidden = false;
                    lItem.Updating = true;
                    lItem.Moving = true;
                }

                // Update the item.
                lItem.Update(PlayerTime.GetInstance().ElapsedTime);
                if (!lItem.Moving)
                {
                    lItemsComplete++;
                }
            }

            if (iFirst)
            {
                iTransitionStart = aGameTime.TotalGameTime;
            }
            if (iTransitionIndex > 0)
            {
                TimeSpan lTransitionTimeMeasurement = aGameTime.TotalGameTime.Subtract(iTransitionStart);
                if (lTransitionTimeMeasurement.TotalMilliseconds >= iTimeDelayMillisec)
                {
                    iTransitionIndex--;
                    iTransitionStart = aGameTime.TotalGameTime;
                }
            }
            else if (lItemsComplete == iFontScores.Count)
            {
                lTransitionDone = true;
            }
            iFirst = false;

            return lTransitionDone;
        }

        /// <summary>
        /// Updates the High Score table to include the new player's name.
        /// </summary>
        public void RenameName()
        {
            // Construct the new winner's name from the Fonts selected.
            string lName = "";
            foreach (FontString f in iFonts)
            {
                lName = lName + f.Text;
            }

            // Rename the new score table option.
            iHighScoreTable.RenameName(iNewScore, lName);

            // Attempt to find any matching instances in the font score objects.
            int i;
            for (i = 0; i < iFontScores.Count; i++)
            {
                string lItem = iFontScores[i].Text;
                if (lItem.Contains(iNewScore))
                {
                    lItem = lItem.Replace(iNewScore, lName);
                    iFontScores[i].Text = lItem;
                }
            }

            // Remove the transitory Letter font objects.
            iFonts.Clear();
        }

        /// <summary>
        /// Selects a letter to place at the end of the font string.
        /// </summary>
        /// <param name="aSelectedLetter">The new name letter to add.</param>
        public void SelectLetter(string aSelectedLetter)
        {
            // Check whether the number of letters has been reached.
            if (iFonts.Count >= iNewScore.Length) return;

            FontString lFont = new FontString(iHighScoreFont, aSelectedLetter, Levels.Level.iHighScoreFontLayer, 0f);
            lFont.Origin = Vector2.Zero;
            lFont.Position = new Vector2(iSelectorSprite.Position.X, iSelectorSprite.Position.Y);
            List<FontStringAnimationFrame> lList = new List<FontStringAnimationFrame>();
            lList.Add(new FontStringAnimationFrame(0f, 1f, Color.White, 10));
            FontStringAnimationList lAnimationList = new FontStringAnimationList(lList);
            Vector2 lMovement = iEnterNamePosition - lFont.Position;
            lAnimationList.AddMovementVectors(lMovement, 10f, 1f);
            lFont.AddAnimationList(lAnimationList);
            iFonts.Add(lFont);

            // Update the position where letters can be added.
            iEnterNamePosition.X += iHighScoreFont.MeasureString(aSelectedLetter).X;
        }

        /// <summary>
        /// Removes a letter from the displayed name on the enter new score screen.
        /// </summary>
        public void RemoveLetter()
        {
            // Ensure that there is a letter to remove.
            if (iFonts.Count <= 0) return;

            // Get the size of the string to remove.
            int lSize = (int)iFonts[iFonts.Count - 1].MeasurementPixels.X;

            // Remove the font object.
            iFonts.RemoveAt(iFonts.Count - 1);

            // Reset the back off of the position.
            iEnterNamePosition.X -= lSize;
        }

        /// <summary>
        /// Initialises the transition in.
        /// </summary>
        public void InitialiseTransitionIn()
        {
            iTransitionIndex = iFontScores.Count - 1;
            int lCount = 0;
            foreach (FontString item in iFontScores)
            {
                item.MoveToX = (int)iPosition.X;
                item.MoveToY = (int)iPosition.Y + ((int)item.MeasurementPixels.Y + iSpacingPixels) * lCount;

                if (iEnterNewScore && item.Text.Contains(iNewScore))
                {
                    iEnterNamePosition.X += iPosition.X;
                    iEnterNamePosition.Y = item.MoveToY;
                }

                item.Position = new Vector2(iPosition.X, -30);
                item.Hidden = true;
                item.Velocity = 0f;
                item.Acceleration = 9.8f;
                lCount++;
            }

            if (iEnterNewScore)
            {
                AudioPlayer.GetInstance().PlayCompletedTune();
            }
            iFirst = true;
        }

        /// <summary>
        /// Initialises the out transition.
        /// </summary>
        public void InitialiseTransitionOut()
        {
            iTransitionIndex = iFontScores.Count - 1;
            GameServicesObjects lGameServices = GameServicesObjects.GetInstance();
            foreach (FontString item in iFontScores)
            {
                item.MoveToX = (int)item.Position.X;
                item.MoveToY = lGameServices.Graphics.GraphicsDevice.Viewport.Height + (int)item.MeasurementPixels.Y;
                item.Updating = false;
                item.Velocity = 0f;
                item.Acceleration = 9.8f;
            }

            iFirst = true;
        }

        /// <summary>
        /// Determines whether the score passed in is in the High Score Table.
        /// </summary>
        /// <param name="aScore">The score to check in the table.</param>
        /// <returns>true if a new entry into the table has occured.</returns>
        public bool NewScore(int aScore)
        {
            bool lNew = iHighScoreTable.NewHighScore(aScore);
            if (lNew)
            {
                iEnterNewScore = true;

                // Add the new high score entry into the table.
                iHighScoreTable.Add(aScore, iNewScore);
            }
            return lNew;
        }

        /// <summary>
        /// The standard LoadScreenContent method.
        /// </summary>
        protected override void LoadScreenContent()
        {
            // Reload the high score table to ensure new updates are handled.
            if (!iEnterNewScore)
            {
                iHighScoreTable.LoadHighScoreTable();
            }

            // Initialise all variables to default.
            iLetterPos = 0;
            iDoneSelected = false;
            iFonts = new List<FontString>();

            // Load the Fonts that will be used in the game.
            iHighScoreFont = iGSO.Game.Content.Load<SpriteFont>("MenuFont");

            // Create a suitably sized border for the new high score table.
            iMainFrame = new Rectangle((int)iGSO.WindowSize.X, (int)iGSO.WindowSize.Y,
                (int)iGSO.WindowSize.Z, (int)iGSO.WindowSize.W);
            iBorderFrame = new Rectangle(0, 0, iGSO.Graphics.GraphicsDevice.Viewport.Width,
                iGSO.Graphics.GraphicsDevice.Viewport.Height);
            iBackgroundImage = TextureLibrary.GetInstance().GetTexture("Backgrounds/cave1");
            iBorderImage = TextureLibrary.GetInstance().GetTexture("Backgrounds/border");

            // The objects that display the Score name captions.
            iFontScores = new List<FontString>();

            // Initialise all Font score entries.
            InitialiseFontScore();

            if (!iEnterNewScore)
            {
                // Add an exit item to the High Score screen.
                FontString lExit = new FontString(iHighScoreFont, "Exit", 0f, 0f);
                lExit.Origin = Vector2.Zero;
                lExit.Colour = Color.White;
                iHighScoreTableYSize = iHighScoreTableYSize + (int)lExit.MeasurementPixels.Y + iSpacingPixels;
                iFontScores.Add(lExit);
            }

            // Calculate the position to draw the high score table.
            int lHeight = iGSO.Graphics.GraphicsDevice.Viewport.Height;
            int lWidth = iGSO.Graphics.GraphicsDevice.Viewport.Width;
            int lY = lHeight / 2 - (int)(iHighScoreTableYSize / 2f);
            int lX = lWidth / 2 - (int)(iHighScoreTableXSize / 2f);
            iPosition = new Vector2(lX, lY);

            if (iEnterNewScore)
            {
                // Generate the menu selection string.
                iLetterSelectionFontString = new FontString(iHighScoreFont, iLetterSelectionString, Levels.Level.iHighScoreFontLayer, 0f);
                iLetterSelectionFontString.Origin = Vector2.Zero;
                iLetterSelectionFontString.Position = new Vector2(iGSO.Graphics.GraphicsDevice.Viewport.Width / 2,
                    iPosition.Y + iHighScoreTableYSize + 15);

                // Create the DONE selection font.
                iDoneSelectionFont = new FontString(iHighScoreFont, "Done", Levels.Level.iHighScoreFontLayer, 0f);
                iDoneSelectionFont.Position = new Vector2(iGSO.Graphics.GraphicsDevice.Viewport.Width / 2,
                    iLetterSelectionFontString.Position.Y + iLetterSelectionFontString.MeasurementPixels.Y + 5);

                iLetterX = (int)iLetterSelectionFontString.Position.X;
                iScrollMeasurement = (int)iHighScoreFont.MeasureString(
                    iLetterSelectionString.Substring(1, 2)).X;

                // Initialise the Selector sprite.
                List<Rectangle> lPulsingList = new List<Rectangle>();
                TextureLibrary lTextureLibrary = TextureLibrary.GetInstance();
                Rectangle lTexturePosition;
                lTextureLibrary.GetRectangle("SpriteSheet", "selector", out lTexturePosition);
                lPulsingList.Add(lTexturePosition);
                Graphics.AnimationList lPulsingAnim = new Graphics.AnimationList(lPulsingList, 1);

                // Create the selector sprite.
                iSelectorSprite = new Graphics.Sprite2D(TextureLibrary.GetInstance().GetTexture(
                    "SpriteSheet"), Levels.Level.iSelectorLayer);
                iSelectorSprite.AddAnimation("SELECT", lPulsingAnim);
                iSelectorSprite.SetAnimation("SELECT");
                iSelectorSprite.SBatch = GameServicesObjects.GetInstance().SpriteBatch;
                iSelectorSprite.Origin = Vector2.Zero;
                iSelectorSprite.Position = new Vector2(
                    iLetterSelectionFontString.Position.X - iScrollMeasurement / 2,
                    iLetterSelectionFontString.Position.Y);
            }

            // Initialise the transition in animation.
            InitialiseTransitionIn();

            // Create the background level for the high score display.
            iDemoLevel = new Levels.HighScoreLevel(null);

            // Turn off any note audio. It's unnecessary and buggy with too many notes.
            iStoreSoundFlag = AudioPlayer.GetInstance().SoundFX;
            AudioPlayer.GetInstance().SoundFX = false;
        }

        /// <summary>
        /// Initialises the values for the Font scores.
        /// </summary>
        public void InitialiseFontScore()
        {
            iFontScores.Clear();

            FontString lCaption = new FontString(iHighScoreFont, "HIGH SCORES", 0f, 0f);
            lCaption.Colour = Color.Cyan;
            lCaption.Origin = Vector2.Zero;
            iFontScores.Add(lCaption);
            iHighScoreTableXSize = (int)lCaption.MeasurementPixels.X;
            iHighScoreTableYSize = (int)lCaption.MeasurementPixels.Y + iSpacingPixels;


            foreach (KeyValuePair<int, NamesList> item in iHighScoreTable)
            {
                foreach (string lName in item.Value)
                {
                    string lScoreString = Math.Abs(item.Key).ToString().PadLeft(10, '0') + " ";
                    FontString lFontString = new FontString(iHighScoreFont, lScoreString + lName, 0f, 0f);
                    lFontString.Origin = Vector2.Zero;
                    lFontString.Colour = Color.Cyan;
                    iFontScores.Add(lFontString);
                    iHighScoreTableYSize = iHighScoreTableYSize + (int)lFontString.MeasurementPixels.Y + iSpacingPixels;
                    iHighScoreTableXSize = Math.Max((int)lFontString.MeasurementPixels.X,
                        iHighScoreTableXSize);

                    if (iEnterNewScore)
                    {
                        if (lName == iNewScore)
                        {
                            iEnterNamePosition = new Vector2(iHighScoreFont.MeasureString(lScoreString).X,
                                0f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The standard unload screen content method.
        /// </summary>
        protected override void UnloadScreenContent()
        {
            // Stop the music.
            if (iEnterNewScore)
            {
                AudioPlayer.GetInstance().StopCompletedTune();
            }

            // Update the high score results.
            iHighScoreTable.SaveHighScoreTable();

            iHighScoreFont = null;
            iFontScores = null;
            iLetterSelectionFontString = null;
            iDoneSelectionFont = null;
            iSelectorSprite = null;
            iFonts = null;
            iEnterNewScore = false;

            // Restore the sound FX switch state.
            AudioPlayer.GetInstance().SoundFX = iStoreSoundFlag;

            iDemoLevel = null;
            iBackgroundImage = null;
            iBorderImage = null;
        }
    }
}

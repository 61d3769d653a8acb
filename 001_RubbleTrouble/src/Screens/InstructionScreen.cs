using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SolveLin.Services;
using SolveLin.ScreenContol;
using RubbleTrouble.Audio;
using RubbleTrouble.Levels;
using RubbleTrouble.Controls;

namespace RubbleTrouble.Screens
{
    class InstructionScreen : ScreenView
    {
        Texture2D           iBackgroundImage;
        Rectangle           iMainFrame;
        GameServicesObjects iGSO;
        string[]            iInstructions;
        SpriteFont          iFont;
        SelectorControl     iControl;
        bool                iStoreSoundFlag;
        const int           kLinesPerPage = 12;
        Level               iDemoLevel;
        int                 iPageNo;

        public InstructionScreen(IViewStateMachine aStateMachine) :
            base(aStateMachine)
        {
            iGSO = GameServicesObjects.GetInstance();
#if XBOX
            iControl = new XboxControl();
#else
            iControl = new KeyboardControl();
#endif
        }

        public override void Draw(GameTime aGameTime)
        {
            iGSO.Graphics.GraphicsDevice.Clear(Color.Black);

            SpriteBatch lSpriteBachObj = GameServicesObjects.GetInstance().SpriteBatch;
            lSpriteBachObj.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            // Draw level to provide demo
            iDemoLevel.Draw(aGameTime);

            lSpriteBachObj.Draw(iBackgroundImage,
                                iMainFrame,
                                null,
                                Color.White,
                                0.0f,
                                Vector2.Zero,
                                SpriteEffects.None,
                                Level.iBackgroundLayer);

            var lFontPos = new Vector2(200, 100);

            int lLine = iPageNo * kLinesPerPage;

            for (int pageLine = 0; pageLine < kLinesPerPage; pageLine++)
            {
                int lLineNo = lLine + pageLine;
                if (lLineNo >= iInstructions.Count())
                {
                    break;
                }

                string lString = iInstructions[lLine + pageLine];

                lSpriteBachObj.DrawString(iFont,
                                        lString,
                                        lFontPos,
                                        Color.White,
                                        0.0f,
                                        Vector2.Zero,
                                        1.0f,
                                        SpriteEffects.None,
                                        0.0f);
                lFontPos.Y += (int)iFont.MeasureString(lString).Y;
            }

            lSpriteBachObj.DrawString(iFont,
                                        "Press (A) for next Page. (B) to Exit",
                                        new Vector2(lFontPos.X, lFontPos.Y + 20),
                                        Color.White,
                                        0.0f,
                                        Vector2.Zero,
                                        1.0f,
                                        SpriteEffects.None,
                                        0.0f);

            lSpriteBachObj.End();
        }

        protected override void ScreenUpdate(GameTime aGameTime)
        {
            SelectorControl.ButtonSelectionType lButton = SelectorControl.ButtonSelectionType.NULL;
            SelectorControl.MovementDirectionType lMovement = SelectorControl.MovementDirectionType.NULL;
            iControl.GetMovement(aGameTime, ref lMovement, ref lButton);

            if (lButton == SelectorControl.ButtonSelectionType.CANCEL)
            {
                // Back to main menu
                TransitionEvent(1);
            }
            else if (lButton == SelectorControl.ButtonSelectionType.SELECT)
            {
                iPageNo ++;
                if (iPageNo > (iInstructions.Count() / kLinesPerPage))
                {
                    iPageNo = 0;
                }
            }

            iDemoLevel.Update(aGameTime);

            SolveLin.Time.PlayerTime.GetInstance().IncrementTime(aGameTime);
        }

        protected override bool TransitionOutUpdate(GameTime aGameTime)
        {
            return true;
        }

        protected override bool TransitionInUpdate(GameTime aGameTime)
        {
            return true;
        }

        protected override void LoadScreenContent()
        {
            iMainFrame = new Rectangle(0,
                                       0,
                                       iGSO.Graphics.GraphicsDevice.Viewport.Width, iGSO.Graphics.GraphicsDevice.Viewport.Height);


            iBackgroundImage = TextureLibrary.GetInstance().GetTexture("Backgrounds/instructionsBackground");
            iFont = iGSO.Game.Content.Load<SpriteFont>("InstructionsFont");
            iInstructions = new string[]
            {
                "Welcome to Rubble Muddle!",
                " ",
                "THE GAME:",
                "The aim of each level is to clear enough Rocks and Jewels to open",
                "the door to the next level within the allocated time limit.",
                " ",
                "Dynamite is used to clear the Rocks, Bags are used to clear the Jewels.",
                " ",
                "Once enough has been cleared, the door opens to the next level and a ",
                "Bonus Bomb is awarded. You have a choice, flee to the next level or ",
                "stay and clear more... keep an eye or your time.",
                " ",
                "THE RULES:",
                "Only Rocks or Jewels that have horizontally or vertically adjacent",
                "objects of the same type can be selected. Select once to see which",
                "objects will be removed, select again to remove.",
                " ",
                "You start the game with a finite amount of bags and dynamite, only",
                "one Bag or Dynamite will be used to remove adjacent Rocks or Jewels.",
                " ",
                "Objects can be moved, allowing groups of Rocks or Jewels to be created.",
                " ",
                "Play well and you will be rewarded, watch out for bonus: Bags, Dynamite,",
                "Bombs, Mystery.",
                " ",
                "CONTROLS:",
                "The selector is moved using either the D-Pad or the Left Stick.",
                "Select an Object by pressing (A).",
                "To move an Object hold down (A) and move the selector.",
                "To Cancel a selection press (B).",
                "Press Start to Pause."
            };

            iDemoLevel = new InstructionsLevel(null);

            iStoreSoundFlag = AudioPlayer.GetInstance().SoundFX;
            AudioPlayer.GetInstance().SoundFX = false;
        }

        protected override void UnloadScreenContent()
        {
            iBackgroundImage = null;
            iInstructions = null;
            AudioPlayer.GetInstance().SoundFX = iStoreSoundFlag;
            iDemoLevel = null;
        }
    }
}

using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SolveLin.ScreenContol;

using RubbleTrouble.Controls;
using RubbleTrouble.Audio;

namespace RubbleTrouble.Screens
{
    class CreditScreen : ScreenView
    {
        private Texture2D iBackgroundImage;
        private Rectangle iMainFrame;
        private Texture2D iBorderImage;
        private Rectangle iBorderFrame;

        private SolveLin.Services.GameServicesObjects iGSO;
        private string[] iCreditLines;
        private SpriteFont iFont;

        private SelectorControl iControl;
        private bool iStoreSoundFlag;
        private Levels.Level iDemoLevel;

        public CreditScreen(IViewStateMachine aStateMachine)
            : base(aStateMachine)
        {
            iGSO = SolveLin.Services.GameServicesObjects.GetInstance();
#if XBOX
            iControl = new XboxControl();
#else
            iControl = new KeyboardControl();
#endif
        }

        public override void Draw(GameTime aGameTime)
        {
            iGSO.Graphics.GraphicsDevice.Clear(Color.Black);
            SpriteBatch tSpriteBatch = SolveLin.Services.GameServicesObjects.GetInstance().SpriteBatch;

            tSpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            tSpriteBatch.Draw(iBorderImage, iBorderFrame, null, Color.White, 0f,
                Vector2.Zero, SpriteEffects.None, 1f);

            // draw the demo levels and background image
            iDemoLevel.Draw(aGameTime);
            tSpriteBatch.Draw(iBackgroundImage, iMainFrame, null, Color.White, 0f,
                Vector2.Zero, SpriteEffects.None, 0.35f);

            // draw the text in a subsection below the title image
            int tYtext = 200 + (int)iGSO.WindowSize.Y;
            int tXtext = (int)iGSO.WindowSize.X;

            int tColumn50 = iGSO.Graphics.GraphicsDevice.Viewport.Width / 2;
            foreach (string tText in iCreditLines)
            {
                tXtext = tColumn50 - (int)iFont.MeasureString(tText).X/2;
                tSpriteBatch.DrawString(iFont, tText, new Vector2(tXtext, tYtext), Color.Cyan);
                tYtext += (int)iFont.MeasureString(tText).Y;
            }
            tXtext = tColumn50 - (int)iFont.MeasureString("Press (A) to exit").X /2;
            tSpriteBatch.DrawString(iFont, "Press (A) to exit", new Vector2(tXtext, tYtext), Color.White);

            tSpriteBatch.End();
        }

        protected override void ScreenUpdate(GameTime aGameTime)
        {
            SelectorControl.ButtonSelectionType tSelectOption = SelectorControl.ButtonSelectionType.NULL;
            SelectorControl.MovementDirectionType tDirOption = SelectorControl.MovementDirectionType.NULL;

            iControl.GetMovement(aGameTime, ref tDirOption, ref tSelectOption);
            if (tSelectOption == SelectorControl.ButtonSelectionType.SELECT)
            {
                TransitionEvent(1);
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
            iMainFrame = new Rectangle((int)iGSO.WindowSize.X, (int)iGSO.WindowSize.Y, (int)iGSO.WindowSize.Z, (int)iGSO.WindowSize.W);
            iBackgroundImage = TextureLibrary.GetInstance().GetTexture(@"Backgrounds/TitleScreen");
            iBorderFrame = new Rectangle(0, 0, iGSO.Graphics.GraphicsDevice.Viewport.Width, iGSO.Graphics.GraphicsDevice.Viewport.Height);
            iBorderImage = TextureLibrary.GetInstance().GetTexture(@"Backgrounds/border");
            iFont = iGSO.Game.Content.Load<SpriteFont>("MenuFont");

            iCreditLines = new string[] {
                "CREDITS",
                "PROGRAMMING: Alex Doe",
                "",
                "MUSIC: 'Walk of fame' (C) Sam Roe",
                "",
                "GRAPHICS: Alex Doe",
                "With some inspiration taken from http://artsource.example/"};
            iDemoLevel = new Levels.DemoLevel(null);
            iStoreSoundFlag = AudioPlayer.GetInstance().SoundFX;
            AudioPlayer.GetInstance().SoundFX = false;
        }

        protected override void UnloadScreenContent()
        {
            iBackgroundImage = null;
            iCreditLines = null;
            AudioPlayer.GetInstance().SoundFX = iStoreSoundFlag;
            iDemoLevel = null;
        }
    }
}

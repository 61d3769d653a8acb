/*
 * Runs the title screen. It draws a border, a demo level playing in the background, a background
 * image and the main menu in one sprite batch, with their order set by layer depth. Each update
 * runs the demo level with sound effects turned off, then the menu, the play timer and the title
 * music. LoadScreenContent must run before Draw or update. It fills the shared texture library
 * with sprite-sheet name mappings and builds the demo level, the two controllers and the menu.
 * Leaving for a GameScreen hands that screen a snapshot of the title scene and the continue flag.
 * A can't-buy message can be requested at any time and appears on the next update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using SolveLin.ScreenContol;
using RubbleTrouble.Menus;
using SolveLin.Services;
using RubbleTrouble.Levels;
using RubbleTrouble.Controls;
using RubbleTrouble.Audio;

using RubbleTrouble.Graphics.Strings;

namespace RubbleTrouble.Screens
{
    /// <summary>
    /// As the menu state machine, this screen lets menus swap the active menu through
    /// SetCurrentMenu.
    /// </summary>
    public class TitleScreen : ScreenView, IMenuStateMachine
    {
        private GameServicesObjects iGSO;
        private Menu iMenu;
        private SpriteFont iFont;
        /// <summary>
        /// Set by DisplayCantBuy and cleared in ScreenUpdate after the message has been created.
        /// </summary>
        private bool iCantBuy = false;
        private SelectorControl iControl1;
        private SelectorControl iControl2;
        private Texture2D iBackgroundImage;
        private Texture2D iBorderImage;
        private Rectangle iBackGroundFrame;
        private Rectangle iBackGroundImageRect;
        private Rectangle iBorderFrame;
        private Rectangle iBorderImageRect;
        /// <summary>
        /// Holds the sound-effects setting while it is switched off for the demo level's update.
        /// </summary>
        private bool iStoreSoundFlag;
        private Level iDemoLevel;

        /// <summary>
        /// The flag is also readable and writable as a public field. TransitionOutUpdate clears it
        /// after passing it to the game screen.
        /// </summary>
        public bool iContinue = false;
        public bool Continue { get { return iContinue; } set { iContinue = value; } }

        public TitleScreen(IViewStateMachine aStateMachine) : base(aStateMachine)
        {
            iGSO = GameServicesObjects.GetInstance();
        }

        /// <summary>
        /// The border is at depth 1.0 and the background at Level.iTitleScreenBackgroundLayer.
        /// Back-to-front sorting places them by depth, not by call order.
        /// </summary>
        public override void Draw(GameTime aGameTime)
        {
            iGSO.Graphics.GraphicsDevice.Clear(Color.Black);
            SpriteBatch batch = GameServicesObjects.GetInstance().SpriteBatch;
            batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            batch.Draw(iBorderImage, iBorderFrame, null,
                              Color.White, 0.0f, Vector2.Zero, SpriteEffects.None,
                              1.0f);
            // The demo level and the menu are drawn while the batch is open, between Begin and
            // End.
            iDemoLevel.Draw(aGameTime);
            batch.Draw(iBackgroundImage, iBackGroundFrame, null,
                              Color.White, 0.0f, Vector2.Zero, SpriteEffects.None,
                              Level.iTitleScreenBackgroundLayer);
            iMenu.Draw(aGameTime);
            batch.End();
        }

        protected override void ScreenUpdate(GameTime aGameTime)
        {
            // The message is built here, on the update path, rather than in DisplayCantBuy. The
            // player-index selection is also cleared, so a player has to be chosen again.
            if (iCantBuy)
            {
                InitialiseCantBuyText();
                iCantBuy = false;
                iGSO.MainPlayerIndexSelected = false;
            }

            // Sound effects are restored straight after the demo update. The demo level plays
            // silently and the menu's sounds are unaffected.
            iStoreSoundFlag = AudioPlayer.GetInstance().SoundFX;
            AudioPlayer.GetInstance().SoundFX = false;
            iDemoLevel.Update(aGameTime);
            AudioPlayer.GetInstance().SoundFX = iStoreSoundFlag;
            iMenu.Update(aGameTime);
            SolveLin.Time.PlayerTime.GetInstance().IncrementTime(aGameTime);
            // This is called on every update, not only once.
            AudioPlayer.GetInstance().PlayTitleTrack();
        }

        protected override bool TransitionOutUpdate(GameTime aGameTime)
        {
            // The snapshot lets the game screen show the title scene while it scrolls it out. The
            // continue flag is copied and then cleared, so the next visit starts without it.
            if (iTransitionToScreen is GameScreen)
            {
                Texture2D texture = CreateBackgroundTexture(aGameTime);
                iTransitionToScreen.TransitionOutTexture = texture;
                ((GameScreen)iTransitionToScreen).SetScrollOutSettings();

                if (Continue)
                {
                    ((GameScreen)iTransitionToScreen).Continue = true;
                }
                Continue = false;
            }
            // Returning true at once ends the transition after one update. TransitionInUpdate does
            // the same.
            return true;
        }

        protected override bool TransitionInUpdate(GameTime aGameTime)
        {
            return true;
        }

        protected override void LoadScreenContent()
        {
            iFont = iGSO.Game.Content.Load<SpriteFont>("InGamePlayFont");

            TextureLibrary library = TextureLibrary.GetInstance();

            // The sprite sheets are requested from the library before their layouts are defined.
            library.GetTexture("SpriteSheet");

            // Sprite Sheet Three -
            library.GetTexture("BombExplosionSheet");

            // The thirteen bomb-explosion frames are mapped to squares 1 to 13 right after this
            // sheet is defined.
            library.DefineSpriteSheet("BombExplosionSheet", 5, 3, 300, 2);
            library.MapNameToSquareNumber(1, "bombexplosion1");
            library.MapNameToSquareNumber(2, "bombexplosion2");
            library.MapNameToSquareNumber(3, "bombexplosion3");
            library.MapNameToSquareNumber(4, "bombexplosion4");
            library.MapNameToSquareNumber(5, "bombexplosion5");
            library.MapNameToSquareNumber(6, "bombexplosion6");
            library.MapNameToSquareNumber(7, "bombexplosion7");
            library.MapNameToSquareNumber(8, "bombexplosion8");
            library.MapNameToSquareNumber(9, "bombexplosion9");
            library.MapNameToSquareNumber(10, "bombexplosion10");
            library.MapNameToSquareNumber(11, "bombexplosion11");
            library.MapNameToSquareNumber(12, "bombexplosion12");
            library.MapNameToSquareNumber(13, "bombexplosion13");

            //Sprite Sheet One - 
            library.DefineSpriteSheet("SpriteSheet", 10, 10, 32, 1);
            // The square numbers in this sheet are not contiguous. Squares 11, 18 to 20, 30 and 46
            // to 50 get no name.
            library.MapNameToSquareNumber(1, "slate");
            library.MapNameToSquareNumber(2, "granite");
            library.MapNameToSquareNumber(3, "ironore");
            library.MapNameToSquareNumber(4, "marble");
            library.MapNameToSquareNumber(5, "pumice");
            library.MapNameToSquareNumber(6, "diamond");
            library.MapNameToSquareNumber(7, "emerald");
            library.MapNameToSquareNumber(8, "ruby");
            library.MapNameToSquareNumber(9, "left-platform");
            library.MapNameToSquareNumber(10, "right-platform");
            library.MapNameToSquareNumber(12, "bag");
            library.MapNameToSquareNumber(13, "dynamite");
            library.MapNameToSquareNumber(14, "selector");
            library.MapNameToSquareNumber(15, "hand");
            library.MapNameToSquareNumber(16, "bonusbomb");
            library.MapNameToSquareNumber(17, "mysterybonus");
            library.MapNameToSquareNumber(21, "explosion-frame1");
            library.MapNameToSquareNumber(22, "explosion-frame2");
            library.MapNameToSquareNumber(23, "explosion-frame3");
            library.MapNameToSquareNumber(24, "explosion-frame4");
            library.MapNameToSquareNumber(25, "explosion-frame5");
            library.MapNameToSquareNumber(26, "explosion-frame6");
            library.MapNameToSquareNumber(27, "explosion-frame7");
            library.MapNameToSquareNumber(28, "explosion-frame8");
            library.MapNameToSquareNumber(29, "explosion-frame9");
            library.MapNameToSquareNumber(31, "bottom-up-platform");
            library.MapNameToSquareNumber(32, "center-up-platform");
            library.MapNameToSquareNumber(33, "top-up-platform");
            library.MapNameToSquareNumber(34, "left-up-platform");
            library.MapNameToSquareNumber(35, "center-platform");
            library.MapNameToSquareNumber(36, "right-up-platform");
            library.MapNameToSquareNumber(37, "left-down-platform");
            library.MapNameToSquareNumber(38, "right-down-platform");
            library.MapNameToSquareNumber(39, "middle-down-platform");
            library.MapNameToSquareNumber(40, "middle-up-platform");
            library.MapNameToSquareNumber(41, "sparkle1");
            library.MapNameToSquareNumber(42, "sparkle2");
            library.MapNameToSquareNumber(43, "sparkle3");
            library.MapNameToSquareNumber(44, "sparkle4");
            library.MapNameToSquareNumber(45, "sparkle5");
            library.MapNameToSquareNumber(51, "opendoor");
            library.MapNameToSquareNumber(52, "closeddoor");

            // Built after the sprite mappings above.
            iDemoLevel = new DemoLevel(null);

            // Both the controller and the keyboard are passed to the menu, so either one can drive
            // it.
            iControl1 = new XboxControl();
            iControl2 = new KeyboardControl();
            iMenu = new MainMenu(this, this, iControl1, iControl2, 0.0f);
            // WindowSize's X, Y, Z and W are used as the background rectangle's x, y, width and
            // height.
            iBackGroundFrame = new Rectangle((int)iGSO.WindowSize.X, (int)iGSO.WindowSize.Y, 
                                              (int)iGSO.WindowSize.Z, (int)iGSO.WindowSize.W);

            // The border covers the whole viewport.
            iBorderFrame = new Rectangle(0, 0, iGSO.Graphics.GraphicsDevice.Viewport.Width, 
                                               iGSO.Graphics.GraphicsDevice.Viewport.Height);

            iBackgroundImage = TextureLibrary.GetInstance().GetTexture("Backgrounds/TitleScreen");
            iBackGroundImageRect = new Rectangle(0, 0, iBackgroundImage.Width, iBackgroundImage.Height);

            iBorderImage = TextureLibrary.GetInstance().GetTexture("Backgrounds/border");
            iBorderImageRect = new Rectangle(0, 0, iBorderImage.Width, iBorderImage.Height);
        }

        /// <summary>
        /// Drops the references to the menu, images and demo level. Draw and update would need
        /// LoadScreenContent to run again before use.
        /// </summary>
        protected override void UnloadScreenContent()
        {
            iMenu = null;
            iBackgroundImage = null;
            iBorderImage = null;

            iDemoLevel = null;
        }

        /// <summary>
        /// Only sets a flag. The text is created on the next ScreenUpdate.
        /// </summary>
        public void DisplayCantBuy()
        {
            iCantBuy = true;
        }

        public void InitialiseCantBuyText()
        {
            FontString cantBuyString = null;
            cantBuyString = new FontString(iFont, "Sorry... Controller not Signed into a Live account", 0.0f, 0.0f);
            // The text starts at the right edge of the viewport, 100 pixels above the bottom of
            // WindowSize.
            cantBuyString.SetXY(iGSO.Graphics.GraphicsDevice.Viewport.Width, (int)iGSO.WindowSize.W - 100);
            List<FontStringAnimationFrame> cantBuyAnimationList = new List<FontStringAnimationFrame>();
            cantBuyAnimationList.Add(new FontStringAnimationFrame(0.0f, 3.0f, Color.White, 30));
            FontStringAnimationList cantBuyAnimation = new FontStringAnimationList(cantBuyAnimationList);
            // The text moves left by the viewport width plus 500. With a 1280-pixel viewport it
            // goes from x 1280 to x -500, fully off screen.
            cantBuyAnimation.AddMovementVectors(new Vector2(-(iGSO.Graphics.GraphicsDevice.Viewport.Width+500), 0), 40, 0.0f);
            cantBuyString.AddAnimationList(cantBuyAnimation);
            // The string is handed to the demo level, which draws it along with the level.
            iDemoLevel.AddToDrawStringList(cantBuyString);
        }

        /// <summary>
        /// Renders the same layers as Draw, except the menu, into an off-screen target the size of
        /// the back buffer. It then copies the pixels into a normal texture.
        /// </summary>
        public Texture2D CreateBackgroundTexture(GameTime aGameTime)
        {
            PresentationParameters pp = iGSO.Graphics.GraphicsDevice.PresentationParameters;
            // Get the total width of the combined drawing surface.
            int totalWidth = pp.BackBufferWidth;

            // Get the total height of the combined drawing surface.
            int totalHeight = pp.BackBufferHeight;

            RenderTarget2D renderTarget;
            renderTarget = new RenderTarget2D(
                    iGSO.Graphics.GraphicsDevice,
                    totalWidth,
                    totalHeight);

            // Set the current RenderTarget to be our new texture!! W00T!
            iGSO.Graphics.GraphicsDevice.SetRenderTarget(renderTarget);

            // Clear it with black.
            iGSO.Graphics.GraphicsDevice.Clear(ClearOptions.Target |
                                ClearOptions.DepthBuffer,
                                Color.Black, 1.0f, 0);

            // This uses the same depths as Draw, so the snapshot is layered the same way.
            SpriteBatch r_SpriteBatch = iGSO.SpriteBatch;
            r_SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            r_SpriteBatch.Draw(iBorderImage, iBorderFrame, null,
                              Color.White, 0.0f, Vector2.Zero, SpriteEffects.None,
                              1.0f);
            iDemoLevel.Draw(aGameTime);
            r_SpriteBatch.Draw(iBackgroundImage, iBackGroundFrame, null,
                              Color.White, 0.0f, Vector2.Zero, SpriteEffects.None,
                              Level.iTitleScreenBackgroundLayer);
            r_SpriteBatch.End();

            // The back buffer must be restored before the pixels are read, and before drawing
            // carries on.
            iGSO.Graphics.GraphicsDevice.SetRenderTarget(null);

            // The pixels go into a plain Texture2D so that the render target can be disposed and
            // the snapshot still kept.
            Texture2D target = new Texture2D(iGSO.Graphics.GraphicsDevice, renderTarget.Width, renderTarget.Height);

            Color[] data = new Color[renderTarget.Width * renderTarget.Height];
            renderTarget.GetData<Color>(data);
            target.SetData<Color>(data);
            renderTarget.Dispose();

            return target;
        }

        /// <summary>
        /// The new menu takes over both updating and drawing from the next frame.
        /// </summary>
        public void SetCurrentMenu(Menu aMenu)
        {
            iMenu = aMenu;
        }
    }
}

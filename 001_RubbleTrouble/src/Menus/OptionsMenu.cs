/*
 * Builds the options menu. It loads MenuFont, lists the sound-effect, music and main-menu entries
 * in that order, centres the block on the viewport and starts the MainMenuTransitionDelegate's
 * transition in.
 */
namespace RubbleTrouble.Menus
{
    using SolveLin.ScreenContol;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using RubbleTrouble.Controls;
    using SolveLin.Services;
    using RubbleTrouble.Menus.Transitions;
    using RubbleTrouble.Menus.MenuOptions;

    public class OptionsMenu : Menu
    {
        private SpriteFont iFont;
        private GameServicesObjects iGSO;

        public OptionsMenu(ScreenView aScreenView,
                       IMenuStateMachine aStateMachine,
                       SelectorControl aControl1,
                       SelectorControl aControl2,
                       float aDrawLevel)
            : base(aScreenView, aStateMachine, aControl1, aControl2, aDrawLevel)
        {
            iGSO = GameServicesObjects.GetInstance();
        }

        protected override void LoadMenuContent()
        {
            int lScreenHeight;
            int lScreenWidth;
            Vector2 lMenuSize;
            int lMenuStartY;
            int lMenuStartX;
            Viewport lViewport;

            iFont = iGSO.Game.Content.Load<SpriteFont>("MenuFont");

            iMenuOptions.Add(new SoundFXOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));
            iMenuOptions.Add(new MusicOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));
            iMenuOptions.Add(new MainMenuOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));

            lViewport = iGSO.Graphics.GraphicsDevice.Viewport;
            lScreenHeight = lViewport.Height;
            lScreenWidth = iGSO.Graphics.GraphicsDevice.Viewport.Width;

            // Centring halves the viewport and the menu size separately and truncates the menu
            // half. A 1280x720 viewport and a 301x150 menu give a start of (640-150, 360-75) =
            // (490, 285).
            lMenuSize = GetMenuSize();
            lMenuStartY = lScreenHeight / 2 - ((int)(lMenuSize.Y / 2f));
            lMenuStartX = lScreenWidth / 2 - ((int)(lMenuSize.X / 2f));
            RepositionMenu(new Vector2(lMenuStartX, lMenuStartY));

            // The delegate is created and its transition-in initialised only after the options are
            // added and repositioned.
            iDelegate = new MainMenuTransitionDelegate(this);
            iDelegate.InitialiseTransitionIn();
        }

        /// <summary>
        /// Nothing to release here; the font was loaded through the game's ContentManager, which
        /// owns it.
        /// </summary>
        protected override void UnloadMenuContent()
        {

        }
    }
}

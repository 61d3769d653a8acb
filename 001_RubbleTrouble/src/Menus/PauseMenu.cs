/*
 * Builds the pause menu's content on each load. It loads MenuFont and adds Resume, Retry, options,
 * continue and, outside trial mode, save-and-quit entries, each drawn white when highlighted and
 * cyan otherwise. It then centres the stacked options in the viewport, creates the transition
 * delegate and starts its transition in. Unloading does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Controls;
using RubbleTrouble.Menus.MenuOptions;
using RubbleTrouble.Menus.Transitions;
using RubbleTrouble.Screens;
using SolveLin.Services;
using SolveLin.ScreenContol;

namespace RubbleTrouble.Menus
{
    public class PauseMenu : Menu
    {
        private SpriteFont iFont;
        private GameServicesObjects iGSO;

        public PauseMenu(ScreenView         aScreenView,
                         IMenuStateMachine  aStateMachine,
                         SelectorControl    aControl1,
                         SelectorControl    aControl2,
                         float              aDrawLevel) :
            base(aScreenView,
                 aStateMachine,
                 aControl1,
                 aControl2,
                 aDrawLevel)
        {
            // The singleton is kept for the font loader, trial-mode flag and viewport size used in
            // LoadMenuContent.
            iGSO = GameServicesObjects.GetInstance();
        }

        protected override void LoadMenuContent()
        {
            // Set the font
            iFont = iGSO.Game.Content.Load<SpriteFont>("MenuFont");

            // Add the options to the list
            iMenuOptions.Add(new ResumeMenuOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));
            iMenuOptions.Add(new RetryMenuOption(iFont,iDrawLevel, Color.White, Color.Cyan, this));
            iMenuOptions.Add(new PausedOptionsOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));
            iMenuOptions.Add(new GameOverContinueOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));
            // Trial mode is read at load time, so the list reflects the mode in force when the
            // menu's content is loaded.
            if (!iGSO.TrialMode) {
                iMenuOptions.Add(new SaveAndQuitOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));
            }

            // Centring uses the full viewport. Example: a 1280x720 viewport and a 300x175 menu
            // give X = 640 - 150 = 490 and Y = 360 - 87 = 273, since 87.5 is truncated.
            int lScreenWidthPixels = iGSO.Graphics.GraphicsDevice.Viewport.Width;
            int lScreenHeightPixels = iGSO.Graphics.GraphicsDevice.Viewport.Height;
            Vector2 lSize = GetMenuSize();
            int lMenuY = (lScreenHeightPixels / 2) - (int)(lSize.Y / 2);
            int lMenuX = (lScreenWidthPixels / 2) - (int)(lSize.X / 2);
            // Reposition to match screen
            RepositionMenu(new Vector2(lMenuX, lMenuY));

            // Create the delegate to cause whoosh transition
            // Create the delegate handler for this menu
            iDelegate = new MainMenuTransitionDelegate(this);

            // Setup delgate as we are transitioning in
            iDelegate.InitialiseTransitionIn();
        }

        protected override void UnloadMenuContent()
        {

        }
    }
}

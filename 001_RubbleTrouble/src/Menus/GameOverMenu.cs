/*
 * Game-over menu that, on load, adds a retry option and a continue option, centers itself in the
 * viewport from its measured size, and prepares an inward transition. Nothing is unloaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SolveLin.ScreenContol;
using SolveLin.Services;

using RubbleTrouble.Levels;
using RubbleTrouble.Controls;
using RubbleTrouble.Menus.Transitions;
using RubbleTrouble.Menus.MenuOptions;

namespace RubbleTrouble.Menus
{
    public class GameOverMenu : Menu
    {
        #region Member Variables

        private SpriteFont iFont;
        private GameServicesObjects iGSO;

        #endregion

        public GameOverMenu(ScreenView aScreenView, IMenuStateMachine aStateMachine, SelectorControl aControl1, SelectorControl aControl2, float aDrawLevel)
            : base(aScreenView, aStateMachine, aControl1, aControl2, aDrawLevel)
        {
            iGSO = GameServicesObjects.GetInstance();
        }

        protected override void LoadMenuContent()
        {
            // The font is loaded here, not in the constructor, and both options share it.
            iFont = iGSO.Game.Content.Load<SpriteFont>("MenuFont");
            // Both options are added before GetMenuSize and RepositionMenu run, so both are in
            // iMenuOptions when the menu is sized and moved.
            iMenuOptions.Add(new RetryMenuOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));
            iMenuOptions.Add(new GameOverContinueOption(iFont, iDrawLevel, Color.White, Color.Cyan, this));

            // Get the screen height and width.
            int lScreenHeight, lScreenWidth;
            Viewport lViewport = iGSO.Graphics.GraphicsDevice.Viewport;
            lScreenHeight = lViewport.Height;
            lScreenWidth = iGSO.Graphics.GraphicsDevice.Viewport.Width;

            // Get the menu size
            Vector2 lSize = GetMenuSize();

            // Example: on an 800x600 viewport with a 200x80 menu, y = 300 - 40 = 260 and x = 400 -
            // 100 = 300.
            int lYpos = lScreenHeight / 2 - (int)(lSize.Y / 2);
            int lXpos = lScreenWidth / 2 - (int)(lSize.X / 2);

            // Center the menu on the screen.
            RepositionMenu(new Vector2(lXpos, lYpos));

            // Ready the menu transition in.
            iDelegate = new MainMenuTransitionDelegate(this);
            // Called last, after the menu has reached its centered position.
            iDelegate.InitialiseTransitionIn();
        }

        protected override void UnloadMenuContent()
        {
        }
    }
}

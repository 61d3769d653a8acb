/*
 * Menu option labelled "Quit Game" that, when selected, raises transition event 1 on its menu's
 * screen. Unlike QuitOption, it does not call Game.Exit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SolveLin.ScreenContol;

namespace RubbleTrouble.Menus.MenuOptions
{
    public class TransitionGameToMainMenuOption : MenuOption
    {
        public TransitionGameToMainMenuOption(SpriteFont aFont, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor, Menu aMenu)
            : base(aFont, "Quit Game", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }
        public override void Selected()
        {
            this.Menu.Screen.TransitionEvent(1);
        }
    }
}

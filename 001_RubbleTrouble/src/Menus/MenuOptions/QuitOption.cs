/*
 * Menu option labelled "Exit Game" that calls Game.Exit when selected. It passes null as the
 * base's third argument.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SolveLin.ScreenContol;

namespace RubbleTrouble.Menus.MenuOptions
{
    class QuitOption : MenuOption
    {
        public QuitOption(SpriteFont aFont, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor, Menu aMenu) 
            : base(aFont, "Exit Game", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        public override void Selected()
        {
            Game.Exit();
        }
    }
}

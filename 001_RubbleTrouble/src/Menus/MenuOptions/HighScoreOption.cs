/*
 * A menu entry labelled "High Scores" that passes event 3 to its menu's screen when chosen; the
 * screen's TransitionEvent decides what that number does.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Menus.MenuOptions
{
    class HighScoreOption : MenuOption
    {
        public HighScoreOption(SpriteFont aFont,
                                float aDrawLevel,
                                Color aHighlightColor,
                                Color aUnHighlightColor,
                                Menu aMenu)
            : base(aFont,
                   "High Scores",
                   null,
                   aDrawLevel,
                   aHighlightColor,
                   aUnHighlightColor,
                   aMenu)
        {

        }

        /// <summary>
        /// Reaches the menu through the inherited iMenu field, where the other options use the Menu
        /// property.
        /// </summary>
        public override void Selected()
        {
            iMenu.Screen.TransitionEvent(3);
        }
    }
}

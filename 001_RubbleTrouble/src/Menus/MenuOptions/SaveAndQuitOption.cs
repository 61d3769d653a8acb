/*
 * Provides the "Save and Quit" menu entry, which has no toggles; when it is selected it turns off
 * the game screen's score-table check and starts screen transition 1.
 */
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Graphics.Strings;
using Microsoft.Xna.Framework;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Menus.MenuOptions
{
    class SaveAndQuitOption : MenuOption
    {
        public SaveAndQuitOption(SpriteFont aFont, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor, Menu aMenu)
            : base(aFont, "Save and Quit", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        /// <summary>
        /// The cast throws unless the menu's screen is a GameScreen.
        /// </summary>
        public override void Selected()
        {
            ((GameScreen)Menu.Screen).CheckScoreTable = false;
            Menu.Screen.TransitionEvent(1);
            return;
        }
    }
}

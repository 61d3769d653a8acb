/*
 * A menu entry labelled "Retry Current Level" that unpauses the game screen and restarts its
 * level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Menus.MenuOptions
{
    internal class RetryMenuOption : MenuOption
    {
        public RetryMenuOption(SpriteFont aFont, float aDrawLevel, Microsoft.Xna.Framework.Color aHighlightColor, Microsoft.Xna.Framework.Color aUnHighlightColor, Menu aMenu)
            : base(aFont, "Retry Current Level", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        /// <summary>
        /// The menu's screen must be a GameScreen; the unpause comes before the restart.
        /// </summary>
        public override void Selected()
        {
            ((GameScreen)this.iMenu.Screen).UnPauseScreen();
            ((GameScreen)this.iMenu.Screen).RestartLevel();
        }
    }
}

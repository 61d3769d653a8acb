/*
 * Shows the label Quit Game. Choosing it sets CheckScoreTable on the GameScreen that owns its menu
 * and raises transition event 1.
 */
namespace RubbleTrouble.Menus.MenuOptions
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using RubbleTrouble.Screens;

    internal class GameOverContinueOption : MenuOption
    {
        public GameOverContinueOption(SpriteFont aFont,
                                float aDrawLevel,
                                Color aHighlightColor,
                                Color aUnHighlightColor,
                                Menu aMenu)
            : base(aFont, "Quit Game", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        public override void Selected()
        {
            // The cast requires the menu to be hosted by a GameScreen.
            GameScreen lGameScreen = (GameScreen)Menu.Screen;
            lGameScreen.CheckScoreTable = true;
            Menu.Screen.TransitionEvent(1);
        }

    }
}

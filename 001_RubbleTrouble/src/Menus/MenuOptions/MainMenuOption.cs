/*
 * A menu entry labelled Main Menu that, when chosen, builds a fresh MainMenu on the same screen
 * with the same two controls and hands it to the current menu's transition. OptionsMenu uses it as
 * its last entry.
 */
namespace RubbleTrouble.Menus.MenuOptions
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using RubbleTrouble.Screens;
    using RubbleTrouble.Levels;
    using RubbleTrouble.Audio;
    using RubbleTrouble.Menus.Transitions;

    public class MainMenuOption : MenuOption
    {
        public MainMenuOption(SpriteFont aFont,
                            float aDrawLevel,
                            Color aHighlightColor,
                            Color aUnHighlightColor,
                            Menu aMenu)
            : base(aFont, "Main Menu", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        public override void Selected()
        {
            // The screen must also implement IMenuStateMachine, or the cast throws.
            iMenu.TransitionEvent(new MainMenu(iMenu.Screen, (IMenuStateMachine)iMenu.Screen, iMenu.Control1, iMenu.Control2, 0));
        }
    }
}

/*
 * A main-menu entry labelled Continue that, when chosen, marks the title screen to continue and
 * raises transition event 6 on it. MainMenu adds it only outside trial mode and offers
 * BuyGameMenuOption instead.
 */
namespace RubbleTrouble.Menus
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using RubbleTrouble.Screens;
    using RubbleTrouble.Levels;
    using RubbleTrouble.Audio;
    using RubbleTrouble.Menus.Transitions;
    using RubbleTrouble.Menus.MenuOptions;
    using Microsoft.Xna.Framework.Storage;

    public class ContinueMenuOption : MenuOption
    {
        public ContinueMenuOption(SpriteFont aFont,
                                float aDrawLevel,
                                Color aHighlightColor,
                                Color aUnHighlightColor,
                                Menu aMenu)
            : base(aFont, "Continue", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        public override void Selected()
        {
            // The cast requires the owning menu to sit on a TitleScreen.
            TitleScreen lTitleScreen = (TitleScreen)Menu.Screen;
            lTitleScreen.Continue = true;
            Menu.Screen.TransitionEvent(6);
        }

    }

}

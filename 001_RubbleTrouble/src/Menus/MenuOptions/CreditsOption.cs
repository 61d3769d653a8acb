/*
 * Menu entry labelled "Credits". When chosen, it asks the owning menu's screen to raise transition
 * event 9, the key GameFactory registers CreditScreen under.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Graphics.Strings;

namespace RubbleTrouble.Menus.MenuOptions
{
    class CreditsOption : MenuOption
    {
        public CreditsOption(SpriteFont aFont, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor, Menu aMenu)
            : base(aFont, "Credits", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {

        }

        public override void Selected()
        {
            Menu.Screen.TransitionEvent(9);
        }
    }
}

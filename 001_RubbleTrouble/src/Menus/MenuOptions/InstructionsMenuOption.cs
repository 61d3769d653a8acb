/*
 * A menu entry labelled "Instructions" whose selection sends transition event 8 to the owning
 * menu's screen; it adds no other behaviour to MenuOption.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Graphics;
using RubbleTrouble.Graphics.Strings;

namespace RubbleTrouble.Menus.MenuOptions
{
    class InstructionsMenuOption : MenuOption
    {
        public InstructionsMenuOption(SpriteFont aFont,
                                float aDrawLevel,
                                Color aHighlightColor,
                                Color aUnHighlightColor,
                                Menu aMenu)
            : base(aFont,
                   "Instructions",
                   null,
                   aDrawLevel,
                   aHighlightColor,
                   aUnHighlightColor,
                   aMenu)
        {

        }

        /// <summary>
        /// Each option sends its own event number: 3 for high scores, 6 for new game and 8 here.
        /// </summary>
        public override void Selected()
        {
            Menu.Screen.TransitionEvent(8);
        }
    }
}

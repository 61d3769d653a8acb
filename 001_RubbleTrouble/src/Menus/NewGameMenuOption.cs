/*
 * A menu entry labelled "New Game"; choosing it sends transition event 6 to the owning menu's
 * screen, which decides what follows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Menus
{
    public class NewGameMenuOption : MenuOption
    {
        public NewGameMenuOption(SpriteFont aFont,
                                 float aDrawLevel,
                                 Color aHighlightColor,
                                 Color aUnHighlightColor,
                                 Menu aMenu)
            : base(aFont,
                   "New Game",
                   null,
                   aDrawLevel,
                   aHighlightColor,
                   aUnHighlightColor,
                   aMenu)
        {

        }

        /// <summary>
        /// Same pattern as the other options, where only the label and the event number differ.
        /// </summary>
        public override void Selected()
        {
            Menu.Screen.TransitionEvent(6);
        }
    }
}

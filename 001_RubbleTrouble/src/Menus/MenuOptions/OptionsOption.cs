using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Levels;
using RubbleTrouble.Controls;

namespace RubbleTrouble.Menus.MenuOptions
{
    /// <summary>
    /// An option that opens the Options menu.
    /// </summary>
    public class OptionsOption : MenuOption
    {
        /// <summary>
        /// Selecting this builds a new OptionsMenu on the same screen. That screen must implement
        /// IMenuStateMachine, or the cast in Selected throws.
        /// </summary>
        public OptionsOption(SpriteFont aFont, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor, Menu aMenu) :
            base(aFont, "Options", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        /// <summary>
        /// A method which handles what happens when the menu option is selected.
        /// </summary>
        public override void Selected()
        {
            // Transition to the options menu.
            iMenu.TransitionEvent(new OptionsMenu(iMenu.Screen,
                (IMenuStateMachine)iMenu.Screen, iMenu.Control1, iMenu.Control2, 0f));
        }
    }
}

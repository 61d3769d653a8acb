using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace RubbleTrouble.Menus.MenuOptions
{
    /// <summary>
    /// Specificly for the paused menu, indicates the option to open the paused options menu
    /// </summary>
    class PausedOptionsOption : MenuOption
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aFont">Menu font</param>
        /// <param name="aDrawLevel">Drawing level</param>
        /// <param name="aHighlightColor">The highlight color</param>
        /// <param name="aUnHighlightColor">The unhighliughted color</param>
        /// <param name="aMenu">The parent menu to call back upon selection</param>
        public PausedOptionsOption(SpriteFont aFont, float aDrawLevel,
            Color aHighlightColor, Color aUnHighlightColor, Menu aMenu)
            : base(aFont, "Options", null, aDrawLevel, aHighlightColor,
            aUnHighlightColor, aMenu)
        {
        }

        /// <summary>
        /// Implementation of the selected procedure
        /// </summary>
        public override void Selected()
        {
            // Tell the parent menu to switch to the paused options menu
            iMenu.TransitionEvent(new PausedOptionsMenu(iMenu.Screen, (IMenuStateMachine)iMenu.Screen,
                iMenu.Control1, iMenu.Control2, 0f));
        }
    }
}

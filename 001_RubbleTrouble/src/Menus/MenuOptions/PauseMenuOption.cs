/*
 * A menu option labelled "Pause Menu". Selecting it hands its owning menu a newly built PauseMenu
 * on the same screen, reusing that menu's two controllers with draw level 0. The screen is cast to
 * IMenuStateMachine, so it must implement that interface or the cast throws an
 * InvalidCastException.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SolveLin.Services;
using SolveLin.ScreenContol;
using RubbleTrouble.Screens;


namespace RubbleTrouble.Menus.MenuOptions
{
    class PauseMenuOption : MenuOption
    {
        public PauseMenuOption(SpriteFont aFont, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor, Menu aMenu) :
            base(aFont, "Pause Menu", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        /// <summary>
        /// This runs from Menu.Update once the transition out finishes, so the TransitionEvent call
        /// here sets the next menu before Menu checks for one.
        /// </summary>
        public override void Selected()
        {
            iMenu.TransitionEvent(new PauseMenu(iMenu.Screen,
                                                        (IMenuStateMachine)iMenu.Screen,
                                                        iMenu.Control1,
                                                        iMenu.Control2,
                                                        0.0f));
        }
    }
}

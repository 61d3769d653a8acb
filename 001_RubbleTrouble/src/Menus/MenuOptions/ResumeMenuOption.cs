/*
 * A menu option labelled "Resume". Selecting it unpauses the game by casting the owning menu's
 * screen to GameScreen, so it only works on menus shown on a GameScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SolveLin.Services;
using SolveLin.ScreenContol;
using RubbleTrouble.Menus;
using RubbleTrouble.Screens;


namespace RubbleTrouble.Menus.MenuOptions
{
    public class ResumeMenuOption : MenuOption
    {
        public ResumeMenuOption(SpriteFont aFont, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor, Menu aMenu) :
            base(aFont, "Resume", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
        }

        /// <summary>
        /// No TransitionEvent is raised, so the menu unloads after its transition out without
        /// switching to another menu.
        /// </summary>
        public override void Selected()
        {
            ((GameScreen)iMenu.Screen).UnPauseScreen();
        }
    }
}

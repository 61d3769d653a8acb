/*
 * Checks that the instruction, credits and title screens answer the keyboard through
 * GameHost.Press and switch back to the title when asked. HeldControl swaps a menu's control for
 * one update, to show that a held direction moves the cursor only one step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RubbleTrouble.Controls;
using RubbleTrouble.Levels;
using RubbleTrouble.Menus;
using RubbleTrouble.Menus.MenuOptions;
using RubbleTrouble.Screens;
using Xunit;

namespace RubbleTrouble.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// A control held down through a frame: every read in it gives the same direction
        /// </summary>
        private class HeldControl : SelectorControl
        {
            public MovementDirectionType Direction;

            public override void GetMovement(GameTime aGameTime, ref MovementDirectionType aDirection, ref ButtonSelectionType aButton)
            {
                // Every read in an update gives the same direction and no button, just as a key
                // held down would.
                aDirection = Direction;
                aButton = ButtonSelectionType.NULL;
            }
        }

        [Fact]
        public void InstructionPagesTurnOnLeftControlAndWrapAndSpaceReturnsToTheTitle()
        {
            InstructionScreen lScreen = GameHost.ShowScreen<InstructionScreen>(8);
            Assert.IsType<InstructionsLevel>(GameHost.Field<Level>(lScreen, "iDemoLevel"));
            Assert.IsType<KeyboardControl>(GameHost.Field<SelectorControl>(lScreen, "iControl"));

            GameHost.Press(Keys.LeftControl);
            // Each LeftControl press turns one page from page 0.
            Assert.Equal(1, GameHost.Field<int>(lScreen, "iPageNo"));
            GameHost.Press(Keys.LeftControl);
            GameHost.Press(Keys.LeftControl);
            // Three presses from page 0 come back to page 0, so the pages wrap.
            Assert.Equal(0, GameHost.Field<int>(lScreen, "iPageNo"));

            GameHost.Press(Keys.Space);
            Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is TitleScreen, 60));
        }

        [Fact]
        public void CreditsReturnToTheTitleOnLeftControl()
        {
            CreditScreen lScreen = GameHost.ShowScreen<CreditScreen>(9);
            Assert.IsType<DemoLevel>(GameHost.Field<Level>(lScreen, "iDemoLevel"));
            Assert.IsType<KeyboardControl>(GameHost.Field<SelectorControl>(lScreen, "iControl"));

            GameHost.Press(Keys.LeftControl);
            Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is TitleScreen, 60));
        }

        [Fact]
        public void TheMainMenuAnswersTheKeyboardAndListsExitGameLast()
        {
            TitleScreen lScreen = GameHost.ShowScreen<TitleScreen>(1);
            Menu lMenu = GameHost.ReadyMenu(lScreen, "iMenu");
            // Exit is the last option, which is where the cursor goes when it wraps upward from
            // the top.
            Assert.IsType<QuitOption>(lMenu.MenuOptions[lMenu.MenuOptions.Count - 1]);

            GameHost.Press(Keys.Down);
            Assert.Equal(1, GameHost.Field<int>(lMenu, "iCurrOption"));
            GameHost.Press(Keys.Up);
            GameHost.Press(Keys.Up);
            // Down to 1, then Up twice goes to 0 and wraps to the last option.
            Assert.Equal(lMenu.MenuOptions.Count - 1, GameHost.Field<int>(lMenu, "iCurrOption"));

            // a press held through one update moves the cursor one step, however many options there are
            GameHost.Invoke(() =>
            {
                SelectorControl lControl = lMenu.Control1;
                // The menu's own control is swapped out for one update and put back after, so
                // later key presses still reach the menu.
                lMenu.Control1 = new HeldControl { Direction = SelectorControl.MovementDirectionType.SOUTH };
                lMenu.Update(new GameTime());
                lMenu.Control1 = lControl;
            });
            // The cursor moved from the last option by one step only and wrapped to 0.
            Assert.Equal(0, GameHost.Field<int>(lMenu, "iCurrOption"));
        }
    }
}

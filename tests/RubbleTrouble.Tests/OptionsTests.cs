/*
 * Checks the sound and music toggles on the title options menu and the pause options menu, and the
 * high-score screen. Keys are fed in through GameHost.Press, or a ScriptedControl during a game.
 * Each toggle's state is read back from the option's private fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using RubbleTrouble.Audio;
using RubbleTrouble.Graphics.Strings;
using RubbleTrouble.Levels;
using RubbleTrouble.Menus;
using RubbleTrouble.Screens;
using SolveLin.Time;
using Xunit;
using Dir = RubbleTrouble.Controls.SelectorControl.MovementDirectionType;
using Button = RubbleTrouble.Controls.SelectorControl.ButtonSelectionType;

namespace RubbleTrouble.Tests
{
    public class OptionsTests
    {
        private static string Toggle(Menu aMenu, int aOption)
        {
            MenuOption lOption = aMenu.MenuOptions[aOption];
            // Reads the option's dictionary of toggle labels at the current toggle index, giving
            // the label on show, such as "ON".
            return GameHost.Field<Dictionary<int, FontString>>(lOption, "iToggleOptions")[GameHost.Field<int>(lOption, "iCurrentToggle")].Text;
        }

        [Fact]
        public void TitleOptionsToggleTheMusicAndTheSoundEffectsThatTheGameThenPlays()
        {
            TitleScreen lTitle = GameHost.ShowScreen<TitleScreen>(1);
            GameHost.ReadyMenu(lTitle, "iMenu");
            // Two steps down and LeftControl pick the third main-menu option, which opens the
            // options menu.
            GameHost.Press(Keys.Down);
            GameHost.Press(Keys.Down);
            GameHost.Press(Keys.LeftControl);
            Menu lOptions = GameHost.ReadyMenu(lTitle, "iMenu");
            Assert.IsType<OptionsMenu>(lOptions);
            Assert.Equal(new[] { "SoundFXOption", "MusicOption", "MainMenuOption" }, lOptions.MenuOptions.Select(o => o.GetType().Name));
            Assert.Equal(new[] { "ON", "ON" }, new[] { Toggle(lOptions, 0), Toggle(lOptions, 1) });

            // One step down selects MusicOption. Toggling it stops the media player, and toggling
            // again starts it.
            GameHost.Press(Keys.Down);
            GameHost.Press(Keys.LeftControl);
            Assert.Equal("OFF", Toggle(lOptions, 1));
            Assert.Equal(MediaState.Stopped, GameHost.Invoke(() => MediaPlayer.State));
            GameHost.Press(Keys.LeftControl);
            Assert.Equal(MediaState.Playing, GameHost.Invoke(() => MediaPlayer.State));

            // Back up to SoundFXOption, which is switched off and left off for the game that
            // follows.
            GameHost.Press(Keys.Up);
            GameHost.Press(Keys.LeftControl);
            Assert.Equal("OFF", Toggle(lOptions, 0));
            // Two steps down reach MainMenuOption, which goes back to the main menu.
            GameHost.Press(Keys.Down);
            GameHost.Press(Keys.Down);
            GameHost.Press(Keys.LeftControl);
            Assert.IsType<MainMenu>(GameHost.ReadyMenu(lTitle, "iMenu"));

            // in a game, the short-time warning now ticks no cue
            try
            {
                GameScreen lScreen = GameplayTests.StartNewGame(new ScriptedControl());
                GameHost.RunFrames(2);
                GameHost.Invoke(() => PlayerTime.GetInstance().IncrementTime(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(31))));
                GameHost.RunFrames(2);
                // The status still reaches TIME_SHORT, but with sound effects off no tick cue is
                // created.
                Assert.Equal(Level.LevelStatus.TIME_SHORT, GameplayTests.LevelOf(lScreen).Status);
                Assert.Null(GameHost.Field<object>(AudioPlayer.GetInstance(), "iClockTickCue"));
            }
            finally
            {
                // Sound effects are turned back on even if an assertion fails, because the clock
                // test in GameplayTests expects the tick cue.
                AudioPlayer.GetInstance().SoundFX = true;
            }
        }

        [Fact]
        public void ThePauseMenuOptionsHoldTheSameTogglesAndGoBackToThePauseMenu()
        {
            ScriptedControl lControl = new ScriptedControl();
            GameScreen lScreen = GameplayTests.StartNewGame(lControl);
            GameHost.RunFrames(2);
            lControl.Press(Button.QUIT);
            GameHost.ReadyMenu(lScreen, "iPausedMenu");
            // Two steps south from Resume reach PausedOptionsOption, the third option in the pause
            // menu.
            lControl.Add(Dir.SOUTH, Button.NULL, 2);
            lControl.Press(Button.SELECT);
            Assert.True(GameHost.RunUntil(() => GameHost.Field<Menu>(lScreen, "iPausedMenu") is PausedOptionsMenu, 200));
            Menu lOptions = GameHost.ReadyMenu(lScreen, "iPausedMenu");
            Assert.Equal(new[] { "SoundFXOption", "MusicOption", "PauseMenuOption" }, lOptions.MenuOptions.Select(o => o.GetType().Name));

            // Two steps south reach PauseMenuOption, the last of the three options.
            lControl.Add(Dir.SOUTH, Button.NULL, 2);
            lControl.Press(Button.SELECT);
            Assert.True(GameHost.RunUntil(() => GameHost.Field<Menu>(lScreen, "iPausedMenu") is PauseMenu, 200));
        }

        [Fact]
        public void HighScoresShowTheTableOverTheirDemoLevelAndReturnToTheTitle()
        {
            HighScoresScreen lScreen = GameHost.ShowScreen<HighScoresScreen>(3);
            Assert.IsType<HighScoreLevel>(GameHost.Field<Level>(lScreen, "iDemoLevel"));
            string[] lTexts = GameHost.Field<List<FontString>>(lScreen, "iFontScores").Select(f => f.Text).ToArray();
            // The list has the heading at 0, ten score lines at 1 to 10 and Exit at 11. Each score
            // is padded to ten digits.
            Assert.Equal("HIGH SCORES", lTexts[0]);
            Assert.Equal("0000500000 Alex Marsh", lTexts[1]);
            Assert.Equal("0000290000 Sam Finch", lTexts[10]);
            Assert.Equal("Exit", lTexts[11]);

            // LeftControl selects Exit, the only selectable entry shown.
            GameHost.Press(Keys.LeftControl);
            Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is TitleScreen, 300));
        }
    }
}

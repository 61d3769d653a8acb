/*
 * Drives whole games through GameHost. Each test opens the game screen, gives player one a
 * ScriptedControl and queues directions and button presses for the level to read frame by frame.
 * Progress is checked by polling level and screen state with RunUntil, which has a frame limit for
 * each wait, and by reading private fields such as the level's draw strings, the paused menu and
 * the audio cues. Changes to time or cleared counts during play are made inside GameHost.Invoke.
 * StartNewGame and LevelOf are also used by OptionsTests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using RubbleTrouble.Audio;
using RubbleTrouble.Graphics;
using RubbleTrouble.Graphics.GridObjectStates;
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
    public class GameplayTests
    {
        /// <summary>
        /// "New Game" from the title, then the level restarted (the Retry path) with the player
        /// holding a control the test scripts
        /// </summary>
        internal static GameScreen StartNewGame(ScriptedControl aControl)
        {
            GameScreen lScreen = GameHost.ShowScreen<GameScreen>(6);
            GameHost.Invoke(() =>
            {
                // The control is put on the screen's player data before RestartLevel, so the
                // restarted level takes its input from the script and not from the keyboard.
                GameHost.Field<PlayerData>(lScreen, "iPlayer1Data").Control = aControl;
                lScreen.RestartLevel();
            });
            return lScreen;
        }

        internal static Level LevelOf(GameScreen aScreen)
        {
            // The field is read again on every call, so after a retry or a level change this
            // returns the new Level object. The retry and next-level tests compare it with the old
            // one.
            return GameHost.Field<Level>(aScreen, "iLevel");
        }

        internal static List<string> Texts(Level aLevel)
        {
            // Gives the text of every FontString the level is drawing at that moment. The tests
            // look in it for labels such as "Trial Level 1" or "Hurry Up!".
            return GameHost.Field<List<FontString>>(aLevel, "iDrawStringList").Select(s => GameHost.Field<string>(s, "iText")).ToList();
        }

        internal static Point GridOf(Level aLevel, Vector2 aPosition)
        {
            uint lX = 0, lY = 0;
            // Pixel coordinates are cut down to uint and mapped to a cell. In the six-column
            // TestLevel, (656, 220) maps to cell (3, 4).
            aLevel.CalculateGridPosition((uint)aPosition.X, (uint)aPosition.Y, ref lX, ref lY);
            return new Point((int)lX, (int)lY);
        }

        /// <summary>
        /// Steers the level's selector to the cell, one step a frame
        /// </summary>
        internal static void SteerTo(ScriptedControl aControl, Level aLevel, Point aCell)
        {
            // Starts from the cell the selector is in now, so the steps are only right if nothing
            // else moves the selector while they run.
            Point lFrom = GridOf(aLevel, GameHost.Field<Sprite2D>(aLevel, "iSelector").Position);
            // The steps are only queued here and are played as frames run. If the selector is
            // already in the column, no steps are queued and the direction chosen does not matter.
            // Each step is followed by an idle step, as Add does.
            aControl.Add(aCell.X > lFrom.X ? Dir.EAST : Dir.WEST, Button.NULL, Math.Abs(aCell.X - lFrom.X));
            // The vertical steps come after all the horizontal ones, so the selector moves along
            // the row first and then along the column.
            aControl.Add(aCell.Y > lFrom.Y ? Dir.SOUTH : Dir.NORTH, Button.NULL, Math.Abs(aCell.Y - lFrom.Y));
        }

        private static GridObject FindGroup(Level aLevel)
        {
            // Scans rows from the top and cells from left to right, and returns the first match.
            // It returns null while no group qualifies, so a RunUntil predicate keeps polling.
            for (uint y = 0; y < aLevel.GetMaxGridY(); y++)
            {
                for (uint x = 0; x < aLevel.GetMaxGridX(); x++)
                {
                    GridObject lObject = aLevel.GetCell(x, y).GridObject;
                    List<GridObject> lGroup;
                    // Only rocks and jewels are taken. Their whole group must be stationary and
                    // lie in row 5 or lower, since grid Y grows downward on screen.
                    if ((lObject is Rock || lObject is Jewel) && aLevel.FindAdjacentGridObjects(lObject, out lGroup) &&
                        lGroup.All(o => o.GetState() is StationaryState && GridOf(aLevel, o.Position).Y >= 5))
                    {
                        return lObject;
                    }
                }
            }
            return null;
        }

        [Fact]
        public void ANewGamePlaysTrialLevelOneWhereTheSelectedGroupIsRemovedAndScored()
        {
            ScriptedControl lControl = new ScriptedControl();
            GameScreen lScreen = StartNewGame(lControl);
            Level lLevel = LevelOf(lScreen);
            PlayerData lPlayer = lLevel.Player1Data;
            Assert.IsType<EasyLevel1>(lLevel);
            Assert.Contains("Trial Level 1", Texts(lLevel));

            GridObject lTarget = null;
            // The lambda assigns lTarget as a side effect of the check. The level gets up to 1800
            // frames for such a group to settle.
            Assert.True(GameHost.RunUntil(() => (lTarget = FindGroup(lLevel)) != null, 1800));
            List<GridObject> lGroup = null;
            GameHost.Invoke(() =>
            {
                // The group is worked out again inside Invoke, so it matches the grid at the
                // moment the steering and press are queued.
                lLevel.FindAdjacentGridObjects(lTarget, out lGroup);
                SteerTo(lControl, lLevel, GridOf(lLevel, lTarget.Position));
                // The press is queued after the steering steps, so SELECT reaches the level once
                // the selector stands on the target cell.
                lControl.Press(Button.SELECT);
            });
            // The queue is empty only after the level has read every step, including the idle step
            // after SELECT.
            Assert.True(GameHost.RunUntil(() => lControl.Pending == 0, 60));
            // The first SELECT only marks the group for demolition.
            Assert.All(lGroup, o => Assert.True(o.IsSelectedForDemolition()));

            // The second SELECT on the marked group demolishes it.
            lControl.Press(Button.SELECT);
            List<GridObject> lDrawn = GameHost.Field<List<GridObject>>(lLevel, "iDrawList");
            // A demolished object has left the draw list and no longer holds any grid cells.
            Assert.True(GameHost.RunUntil(() => lGroup.All(o => !lDrawn.Contains(o) && o.iGridCellsList.Count == 0), 300));
            // The score is the group size squared times one object's score. For example, three
            // objects worth 10 each give 3 × 3 × 10 = 90.
            Assert.Equal((uint)(lGroup.Count * lGroup.Count * lTarget.GetScore()), lPlayer.Score);
            Assert.Equal("", GameHost.ErrorLog);
        }
    
        [Fact]
        public void TheClockGivesHurryUpThenOutOfTimeAndTheGameOverMenuRetriesTheLevel()
        {
            ScriptedControl lControl = new ScriptedControl();
            GameScreen lScreen = StartNewGame(lControl);
            Level lLevel = LevelOf(lScreen);
            GameHost.RunFrames(2);
            // Spending one dynamite lets the final assertion show that a retry restores the count
            // to 15.
            lLevel.Player1Data.Dynamite--;

            // 60 seconds for trial level 1: 29 left
            GameHost.Invoke(() => PlayerTime.GetInstance().IncrementTime(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(31))));
            // Two frames give the level time to see the new time and change its status.
            GameHost.RunFrames(2);
            Assert.Equal(Level.LevelStatus.TIME_SHORT, lLevel.Status);
            Assert.Contains("Hurry Up!", Texts(lLevel));
            // The clock tick cue plays only while time is short.
            Assert.NotNull(GameHost.Field<object>(AudioPlayer.GetInstance(), "iClockTickCue"));

            // This brings the total to 61 seconds, past the 60 the level allows.
            GameHost.Invoke(() => PlayerTime.GetInstance().IncrementTime(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(30))));
            GameHost.RunFrames(2);
            Assert.Contains("Out of Time!", Texts(lLevel));
            Assert.Null(GameHost.Field<object>(AudioPlayer.GetInstance(), "iClockTickCue"));
            Assert.NotNull(GameHost.Field<object>(AudioPlayer.GetInstance(), "iGameOverCue"));
            // The game-over menu appears after a delay, so the test polls for up to 200 frames.
            Assert.True(GameHost.RunUntil(() => GameHost.Field<Menu>(lScreen, "iPausedMenu") is GameOverMenu, 200));
            Menu lMenu = GameHost.Field<Menu>(lScreen, "iPausedMenu");
            // One more frame lets the menu build its options before they are read.
            GameHost.RunFrames(1);
            // Retry comes first, so a SELECT with no movement picks it.
            Assert.Equal(new[] { "RetryMenuOption", "GameOverContinueOption" }, lMenu.MenuOptions.Select(o => o.GetType().Name));

            lControl.Press(Button.SELECT);
            // A retry builds a new Level object in place of the old one.
            Assert.True(GameHost.RunUntil(() => LevelOf(lScreen) != lLevel, 200));
            Assert.Null(GameHost.Field<Menu>(lScreen, "iPausedMenu"));
            Assert.Null(GameHost.Field<object>(AudioPlayer.GetInstance(), "iGameOverCue"));
            GameHost.RunFrames(2);
            Assert.Equal(Level.LevelStatus.PLAYING, LevelOf(lScreen).Status);
            Assert.Equal(new[] { 15u, 15u }, new[] { lLevel.Player1Data.Bags, lLevel.Player1Data.Dynamite });
        }

        [Fact]
        public void TheOpenDoorCompletesTheLevelAndTheNextTrialLevelScrollsIn()
        {
            ScriptedControl lControl = new ScriptedControl();
            GameScreen lScreen = StartNewGame(lControl);
            Level lLevel = LevelOf(lScreen);
            GameHost.RunFrames(2);
            Assert.False(lLevel.ExitDoor.DoorOpen);

            // Thirty-five cleared objects are enough to open this level's exit door.
            GameHost.Invoke(() => lLevel.Player1Data.AddObjectsCleared(35));
            GameHost.RunFrames(2);
            Assert.True(lLevel.ExitDoor.DoorOpen);

            // Selecting the open door is what completes the level.
            GameHost.Invoke(() => { SteerTo(lControl, lLevel, GridOf(lLevel, lLevel.ExitDoor.Position)); lControl.Press(Button.SELECT); });
            Assert.True(GameHost.RunUntil(() => lLevel.Status == Level.LevelStatus.COMPLETE, 120));
            GameHost.RunFrames(1);
            Assert.Contains("Complete!!", Texts(lLevel));
            // The level that follows trial level 1 is EasyLevel3, and it is labelled Trial Level
            // 2.
            Assert.True(GameHost.RunUntil(() => LevelOf(lScreen) is EasyLevel3, 300));
            Assert.Contains("Trial Level 2", Texts(LevelOf(lScreen)));
        }

        [Fact]
        public void TrialLevelsComeInTheirOrderAndWrapToTheFirst()
        {
            GameScreen lScreen = GameHost.ShowScreen<GameScreen>(6);
            Type[] lOrder = { typeof(EasyLevel1), typeof(EasyLevel3), typeof(MediumLevel3), typeof(EasyLevel5), typeof(EasyLevel1) };
            for (uint lNumber = 1; lNumber <= lOrder.Length; lNumber++)
            {
                Level lLevel = GameHost.Invoke(() =>
                {
                    // Sets the level number directly and calls the screen's CreateNewLevel, so
                    // each level is built without being played.
                    typeof(GameScreen).GetField("iLevelNumber", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lScreen, lNumber);
                    return (Level)typeof(GameScreen).GetMethod("CreateNewLevel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lScreen, null);
                });
                Assert.IsType(lOrder[lNumber - 1], lLevel);
                // Level number 5 builds EasyLevel1 again with the label "Trial Level 1", so there
                // are four trial levels and then the order wraps.
                Assert.Contains("Trial Level " + (lNumber == 5 ? 1 : lNumber), Texts(lLevel));
            }
        }

        [Fact]
        public void QuitPausesTheLevelAndThePauseMenuResumesOrQuitsToTheTitle()
        {
            ScriptedControl lControl = new ScriptedControl();
            GameScreen lScreen = StartNewGame(lControl);
            Level lLevel = LevelOf(lScreen);
            GameHost.RunFrames(2);

            // QUIT opens the pause menu and sets the level's status to PAUSED.
            lControl.Press(Button.QUIT);
            Assert.True(GameHost.RunUntil(() => GameHost.Field<Menu>(lScreen, "iPausedMenu") is PauseMenu, 30));
            Assert.Equal(Level.LevelStatus.PAUSED, lLevel.Status);
            GameHost.RunFrames(1);
            Assert.Equal(new[] { "ResumeMenuOption", "RetryMenuOption", "PausedOptionsOption", "GameOverContinueOption" },
                GameHost.Field<Menu>(lScreen, "iPausedMenu").MenuOptions.Select(o => o.GetType().Name));

            // The cursor starts on ResumeMenuOption, so this SELECT closes the menu and play goes
            // on.
            lControl.Press(Button.SELECT);
            Assert.True(GameHost.RunUntil(() => GameHost.Field<Menu>(lScreen, "iPausedMenu") == null, 120));
            GameHost.RunFrames(2);
            Assert.Equal(Level.LevelStatus.PLAYING, lLevel.Status);

            lControl.Press(Button.QUIT);
            Assert.True(GameHost.RunUntil(() => GameHost.Field<Menu>(lScreen, "iPausedMenu") is PauseMenu, 30));
            // Three steps south from index 0 reach GameOverContinueOption, which leads back to the
            // title.
            lControl.Add(Dir.SOUTH, Button.NULL, 3);
            lControl.Press(Button.SELECT);
            Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is TitleScreen, 200));
        }
    }
}

/*
 * Drives the running game through GameHost to check storage, saved progress, high scores and trial
 * mode. Each test wraps its steps in a StorageScope. The scope points storage at a fresh temporary
 * folder through XDG_DATA_HOME and sets the game's trial or full mode through Guide.IsTrialMode.
 * On dispose it puts back trial mode, the previous environment value, any stored device it set
 * aside, and the high-score screen's table. All the tests share one game, so every scope has to
 * leave that game as it found it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using RubbleTrouble.Levels;
using RubbleTrouble.Menus;
using RubbleTrouble.Screens;
using SolveLin.ScreenContol;
using SolveLin.Services;
using Xunit;
using Dir = RubbleTrouble.Controls.SelectorControl.MovementDirectionType;
using Button = RubbleTrouble.Controls.SelectorControl.ButtonSelectionType;

namespace RubbleTrouble.Tests
{
    /// <summary>
    /// Storage in a folder of the test's own; with aFullGame, the test's own call takes the game out of trial mode
    /// </summary>
    public class StorageScope : IDisposable
    {
        /// <summary>
        /// A new GUID per scope ("N": 32 hex digits, no dashes) gives each test an empty folder
        /// that does not exist until something creates it.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "rt-data-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Restored in Dispose; when it was unset this is null, and setting null removes the
        /// variable again.
        /// </summary>
        private readonly string iOldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private Microsoft.Xna.Framework.Storage.StorageDevice iFullGameDevice;
        private readonly HighScoreTable iHighScores;
        private readonly List<KeyValuePair<int, string>> iHighScoresBefore = new List<KeyValuePair<int, string>>();

        public StorageScope(bool aFullGame)
        {
            // the game has started (in trial mode) before the test changes anything
            GameHost.RunFrames(1);
            // Taken by reflection from screen view 3, so the same object the game shows can be put
            // back later.
            iHighScores = GameHost.Field<HighScoreTable>(EventTransitionMap.GetInstance().GetScreenView(3), "iHighScoreTable");
            foreach (KeyValuePair<int, NamesList> lEntry in iHighScores)
            {
                // Table keys are negated scores (a score of 600000 sits under key -600000), while
                // Add takes the plain score. Negating the key again lets Dispose add each name
                // back as it was.
                iHighScoresBefore.AddRange(lEntry.Value.Select(n => new KeyValuePair<int, string>(-lEntry.Key, n)));
            }
            // Set only after the game's first frame and the snapshot, so everything the game
            // stores from here on lands in DataFolder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Guide.IsTrialMode = !aFullGame;
            // Mode changes reach the game only over frames. The scope waits up to 600 frames for
            // the game's TrialMode to follow, for the title screen and, in a full game, for a
            // storage device.
            Assert.True(GameHost.RunUntil(() => GameServicesObjects.GetInstance().TrialMode == !aFullGame && GameHost.CurrentScreen is TitleScreen &&
                (!aFullGame || ((Game1)GameServicesObjects.GetInstance().Game).StoreDevice != null), 600));
            if (!aFullGame)
            {
                // a device chosen in an earlier full game is put aside: trial mode must not ask for one
                iFullGameDevice = GameHost.Game.StoreDevice;
                // Kept in iFullGameDevice so Dispose can hand it back.
                GameHost.Game.StoreDevice = null;
            }
        }

        public string Container
        {
            // The container folder inside DataFolder where the tests look for the game's files
            // (pdc.dat, hst.dat).
            get { return Path.Combine(DataFolder, "RubbleMuddle"); }
        }

        public void Dispose()
        {
            // Trial mode is restored first so the game has stopped using storage before the device
            // and environment are reset.
            Guide.IsTrialMode = true;
            GameHost.RunUntil(() => GameServicesObjects.GetInstance().TrialMode, 600);
            // Only a device that was set aside is given back, and only if none was chosen since.
            // In a full-game scope iFullGameDevice is null and the game's device is left alone.
            if (GameHost.Game.StoreDevice == null)
            {
                GameHost.Game.StoreDevice = iFullGameDevice;
            }
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", iOldDataHome);

            // the high-score screen's table as the test found it
            GameHost.Invoke(() =>
            {
                // Runs on the game thread, since the table belongs to a live screen.
                iHighScores.Clear();
                iHighScoresBefore.ForEach(e => iHighScores.Add(e.Key, e.Value));
            });
        }
    }

    public class FullGameTests
    {
        /// <summary>
        /// A new game quit from its pause menu with that score
        /// </summary>
        private static void QuitANewGameWith(uint aScore)
        {
            ScriptedControl lControl = new ScriptedControl();
            GameScreen lScreen = GameplayTests.StartNewGame(lControl);
            GameHost.RunFrames(2);
            // The score is changed on the game thread, between frames.
            GameHost.Invoke(() => GameplayTests.LevelOf(lScreen).Player1Data.AddScore(aScore));
            lControl.Press(Button.QUIT);
            GameHost.ReadyMenu(lScreen, "iPausedMenu");
            // Three steps down from the first pause option, then select.
            lControl.Add(Dir.SOUTH, Button.NULL, 3);
            lControl.Press(Button.SELECT);
        }

        private static GameScreen ContinueFromTheTitle()
        {
            // Event 1 shows the title screen; the second menu option (Down, then select)
            // continues.
            GameHost.ReadyMenu(GameHost.ShowScreen<TitleScreen>(1), "iMenu");
            GameHost.Press(Keys.Down);
            GameHost.Press(Keys.LeftControl);
            Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is GameScreen && GameplayTests.LevelOf((GameScreen)GameHost.CurrentScreen) != null, 300));
            return (GameScreen)GameHost.CurrentScreen;
        }

        [Fact]
        public void TheFullGameAsksForStorageOnceAndAgainWhenTheDeviceIsGone()
        {
            using (StorageScope lStorage = new StorageScope(true))
            {
                Microsoft.Xna.Framework.Storage.StorageDevice lFirst = GameHost.Game.StoreDevice;
                GameHost.RunFrames(5);
                // Five more frames keep the same device, so storage is not asked for again while
                // the device is connected.
                Assert.Same(lFirst, GameHost.Game.StoreDevice);

                // the data folder can no longer be made: under a plain file
                string lFile = Path.Combine(lStorage.DataFolder, "file");
                File.WriteAllText(lFile, "");
                // The data folder now lies under a plain file, so it cannot be created,
                // IsConnected turns false, and the game must pick a new device.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(lFile, "data"));
                GameHost.RunFrames(2);
                Assert.NotSame(lFirst, GameHost.Game.StoreDevice);

                // Once the folder can be made again, the newest device has to stay put over the
                // following frames.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", lStorage.DataFolder);
                GameHost.RunFrames(2);
                Microsoft.Xna.Framework.Storage.StorageDevice lAgain = GameHost.Game.StoreDevice;
                GameHost.RunFrames(5);
                Assert.Same(lAgain, GameHost.Game.StoreDevice);
                Assert.True(lAgain.IsConnected);
            }
        }

        [Fact]
        public void SaveAndQuitKeepsTheLevelThatContinueGoesOnWithOrANewGameWhenNothingIsSaved()
        {
            using (StorageScope lStorage = new StorageScope(true))
            {
                Assert.True(((Game1)GameServicesObjects.GetInstance().Game).StoreDevice.IsConnected);
                ScriptedControl lControl = new ScriptedControl();
                GameScreen lScreen = GameplayTests.StartNewGame(lControl);
                Level lLevel = GameplayTests.LevelOf(lScreen);
                Assert.Contains("Level 1", GameplayTests.Texts(lLevel));
                GameHost.RunFrames(2);

                // level 1 completed with 1234 points: level 2 starts, and is saved
                GameHost.Invoke(() =>
                {
                    lLevel.Player1Data.AddScore(1234);
                    lLevel.Player1Data.AddObjectsCleared(35);
                });
                GameHost.RunFrames(2);
                // The player is steered to the exit door's grid cell and selects there, which ends
                // level 1.
                GameHost.Invoke(() => { GameplayTests.SteerTo(lControl, lLevel, GameplayTests.GridOf(lLevel, lLevel.ExitDoor.Position)); lControl.Press(Button.SELECT); });
                Assert.True(GameHost.RunUntil(() => GameplayTests.LevelOf(lScreen) is EasyLevel2, 400));
                GameHost.RunFrames(2);

                lControl.Press(Button.QUIT);
                Menu lPause = GameHost.ReadyMenu(lScreen, "iPausedMenu");
                Assert.Equal("SaveAndQuitOption", lPause.MenuOptions.Last().GetType().Name);
                // Four steps down reach the last option, which the line above checks is
                // SaveAndQuitOption.
                lControl.Add(Dir.SOUTH, Button.NULL, 4);
                lControl.Press(Button.SELECT);
                Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is TitleScreen, 300));
                Assert.True(File.Exists(Path.Combine(lStorage.Container, "pdc.dat")));

                GameScreen lContinued = ContinueFromTheTitle();
                Assert.IsType<EasyLevel2>(GameplayTests.LevelOf(lContinued));
                Assert.Equal(1234u, GameplayTests.LevelOf(lContinued).Player1Data.Score);

                // With no save file, continuing starts a new game: level 1 with score 0.
                File.Delete(Path.Combine(lStorage.Container, "pdc.dat"));
                lContinued = ContinueFromTheTitle();
                Assert.IsType<EasyLevel1>(GameplayTests.LevelOf(lContinued));
                Assert.Equal(0u, GameplayTests.LevelOf(lContinued).Player1Data.Score);
            }
        }

        [Fact]
        public void AHighScoreIsNamedLetterByLetterAndTheTableIsThereAgainAfterARestart()
        {
            using (StorageScope lStorage = new StorageScope(true))
            {
                QuitANewGameWith(600000);
                Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is HighScoresScreen &&
                    GameHost.Field<bool>(GameHost.CurrentScreen, "iNormalUpdate"), 600));
                Assert.True(((HighScoresScreen)GameHost.CurrentScreen).EnterNewScore);

                // A, then C taken back, then D; down to Done and select
                GameHost.Press(Keys.LeftControl);
                GameHost.Press(Keys.Right);
                GameHost.Press(Keys.Right);
                GameHost.Press(Keys.LeftControl);
                GameHost.Press(Keys.Space, 1);
                GameHost.Press(Keys.Right);
                GameHost.Press(Keys.LeftControl);
                GameHost.Press(Keys.Down);
                GameHost.Press(Keys.LeftControl);
                Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is TitleScreen, 600));

                // A fresh table loaded from storage stands for the game being started again.
                HighScoreTable lRestarted = new HighScoreTable();
                GameHost.Invoke(() => lRestarted.LoadHighScoreTable());
                // The name entered letter by letter, "AD", is stored under key -600000.
                Assert.Equal(new[] { "AD" }, lRestarted[-600000]);
                Assert.Equal(10, lRestarted.CountEntries());
            }
        }

        [Fact]
        public void ALoadedTableKeepsItsLengthAndAnUnreadableFileIsDeleted()
        {
            using (StorageScope lStorage = new StorageScope(true))
            {
                GameHost.Invoke(() =>
                {
                    HighScoreTable lTable = new HighScoreTable();
                    lTable.LoadHighScoreTable();
                    HighScoreTable lSaved = new HighScoreTable();
                    for (int i = 1; i <= 10; i++)
                    {
                        // Ten scores from 301000 to 310000, named P1 to P10.
                        lSaved.Add(300000 + i * 1000, "P" + i);
                    }
                    lSaved.SaveHighScoreTable();

                    lTable.LoadHighScoreTable();
                    // 305500 pushes out the lowest score, 301000, so the table still holds 10
                    // entries.
                    lTable.Add(305500, "New");
                    Assert.Equal(10, lTable.CountEntries());
                    Assert.False(lTable.ContainsKey(-301000));

                    // Three bytes cannot be read as a table, and loading them has to delete the
                    // file.
                    File.WriteAllBytes(Path.Combine(lStorage.Container, "hst.dat"), new byte[] { 1, 2, 3 });
                    lTable.LoadHighScoreTable();
                    Assert.False(File.Exists(Path.Combine(lStorage.Container, "hst.dat")));
                });
            }
        }

        [Fact]
        public void InTrialModeNothingIsStoredAndBuyFindsNobodySignedIn()
        {
            using (StorageScope lStorage = new StorageScope(false))
            {
                QuitANewGameWith(600000);
                Assert.True(GameHost.RunUntil(() => GameHost.CurrentScreen is TitleScreen, 300));
                Assert.Null(((Game1)GameServicesObjects.GetInstance().Game).StoreDevice);
                // In trial mode nothing is stored, so the temporary data folder is never created.
                Assert.False(Directory.Exists(lStorage.DataFolder));

                TitleScreen lTitle = (TitleScreen)GameHost.CurrentScreen;
                GameHost.ReadyMenu(lTitle, "iMenu");
                GameHost.Press(Keys.Down);
                // The second title option buys the game. Nobody is ever signed in, so the demo
                // level shows the not-signed-in message and the game stays in trial mode.
                GameHost.Press(Keys.LeftControl);
                Assert.True(GameHost.RunUntil(() => GameHost.Field<Level>(lTitle, "iDemoLevel") != null &&
                    GameplayTests.Texts(GameHost.Field<Level>(lTitle, "iDemoLevel")).Contains("Sorry... Controller not Signed into a Live account"), 300));
                Assert.True(Guide.IsTrialMode);
                Assert.True(GameServicesObjects.GetInstance().TrialMode);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using RubbleTrouble.Graphics;
using RubbleTrouble.Graphics.GridObjectStates;
using RubbleTrouble.Levels;
using SolveLin.Time;
using Xunit;

namespace RubbleTrouble.Tests
{
    public class LevelRulesTests
    {
        // the game's window is 800x600 at (240, 60): a level of 6 columns starts at x 560, y 92, in squares of 32 pixels
        [Fact]
        public void GridCellsMapToScreenCoordinatesAndObjectsDropOrFallOffTheirSupport()
        {
            GameHost.Invoke(() =>
            {
                TestLevel lLevel = TestLevel.Create(
                    ".....G",
                    "......",
                    "..G...",
                    "..SS..",
                    "[====]");
                // 560 + 2 * 32 = 624.
                Assert.Equal(624u, lLevel.CalculateScreenCoordX(2));
                // 92 + 3 * 32 = 188.
                Assert.Equal(188u, lLevel.CalculateScreenCoordY(3));
                uint lX = 0, lY = 0;
                // 655 = 624 + 31 and 219 = 188 + 31, the last pixel of column 2 and of row 3.
                lLevel.CalculateGridPosition(655, 219, ref lX, ref lY);
                Assert.Equal(new[] { 2u, 3u }, new[] { lX, lY });
                // One pixel more on each axis moves into the next column and row.
                lLevel.CalculateGridPosition(656, 220, ref lX, ref lY);
                Assert.Equal(new[] { 3u, 4u }, new[] { lX, lY });

                // the top right granite drops through the empty cells down to the platform
                uint lDrop = 0;
                // The value given back is 188, the screen y of row 3, the last empty row above the
                // platform.
                Assert.True(lLevel.CalculateDropDistance(lLevel.GetCell(5, 0).GridObject, ref lDrop));
                Assert.Equal(188u, lDrop);
                // The slate sits on the platform, so it has nothing to drop through.
                Assert.False(lLevel.CalculateDropDistance(lLevel.GetCell(2, 3).GridObject, ref lDrop));

                // the granite on the slate falls off to the left, where nothing holds it; the slate under it stays
                uint lNewX = 0, lNewY = 0;
                // The new place is column 1 of the same row: x 560 + 1 * 32 = 592, y 92 + 2 * 32 =
                // 156.
                Assert.True(lLevel.CalculateFallOff(lLevel.GetCell(2, 2).GridObject, ref lNewX, ref lNewY));
                Assert.Equal(new[] { 592u, 156u }, new[] { lNewX, lNewY });
                // A slate on the platform has nothing beside it to fall to.
                Assert.False(lLevel.CalculateFallOff(lLevel.GetCell(2, 3).GridObject, ref lNewX, ref lNewY));

                // a stationary object takes back the cell it stands in
                GridObject lSlate = lLevel.GetCell(3, 3).GridObject;
                // The cell is emptied by hand; the update has to put the slate back in it.
                lLevel.GetCell(3, 3).GridObject = null;
                lSlate.Update(new GameTime());
                Assert.Same(lSlate, lLevel.GetCell(3, 3).GridObject);

                // a row shorter than the widest leaves its last cells empty
                TestLevel lRagged = TestLevel.Create(
                    "S",
                    "SI.",
                    "[=]");
                Assert.IsType<Slate>(lRagged.GetCell(0, 0).GridObject);
                // Row 0 is one cell wide and the widest row is three, so cells 1 and 2 of row 0
                // hold nothing.
                Assert.Null(lRagged.GetCell(2, 0).GridObject);
                Assert.IsType<Ironore>(lRagged.GetCell(1, 1).GridObject);
            });
        }

        [Fact]
        public void MovesAndAnimationsFollowTheTimeThatPassedNotTheNumberOfUpdates()
        {
            GameHost.Invoke(() =>
            {
                // one move checked once after a second, one checked ten times in it: both fell the same way
                Sprite2D lOnce = new Sprite2D(null, 0f);
                Sprite2D lEachUpdate = new Sprite2D(null, 0f);
                // The first call starts the move before any time has passed.
                lOnce.MoveTo(0, 1000, 0f, 9.8f, 0.1f, true);
                lEachUpdate.MoveTo(0, 1000, 0f, 9.8f, 0.1f, true);
                for (int i = 0; i < 10; i++)
                {
                    // Ten steps of 100 ms add up to one second.
                    PlayerTime.GetInstance().IncrementTime(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(100)));
                    lEachUpdate.MoveTo(0, 1000, 0f, 9.8f, 0.1f, true);
                }
                // lOnce is asked only once, after the whole second.
                lOnce.MoveTo(0, 1000, 0f, 9.8f, 0.1f, true);
                Assert.InRange(lOnce.Position.Y, 97, 98);
                // Both sprites saw the same total time, so their positions must match exactly
                // whatever the number of updates.
                Assert.Equal(lOnce.Position, lEachUpdate.Position);

                // a frame shown for a second and a half has outlasted its delay of one second
                Rectangle lFirst = new Rectangle(0, 0, 32, 32), lSecond = new Rectangle(33, 0, 32, 32);
                AnimationList lAnimation = new AnimationList(new List<Rectangle> { lFirst, lSecond }, 1000);
                bool lCompleted = false;
                float lScale = 1, lRotation = 0;
                Assert.Equal(lFirst, lAnimation.GetFrame(ref lCompleted, ref lScale, ref lRotation));
                PlayerTime.GetInstance().IncrementTime(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(1500)));
                // 1500 ms is more than the 1000 ms delay, so the second frame shows.
                Assert.Equal(lSecond, lAnimation.GetFrame(ref lCompleted, ref lScale, ref lRotation));
            });
        }

        [Fact]
        public void ABonusBombBlowsUpTheRocksUpToTenSquaresAwayAndToTheLevelsEdges()
        {
            GameHost.Invoke(() =>
            {
                // Puts a bomb in row 1 at column aX, in place of the object there, and sets it
                // off.
                Func<TestLevel, uint, string[]> lBlast = (aLevel, aX) =>
                {
                    // A test level is built with no player data, and Selected needs some, so a
                    // fresh PlayerData goes into the private field.
                    typeof(Level).GetField("iPlayer1Data", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(aLevel, new PlayerData());
                    BonusBomb lBomb = new BonusBomb(aLevel);
                    // The bomb takes the place and the cell of the object it replaces.
                    lBomb.Position = aLevel.GetCell(aX, 1).GridObject.Position;
                    aLevel.GetCell(aX, 1).GridObject = lBomb;
                    lBomb.AddGridCell(aLevel.GetCell(aX, 1));
                    lBomb.Selected(aLevel.Player1Data);
                    // a row a string: R for a rock blown up, S for one that stays
                    return Enumerable.Range(0, 2).Select(y => string.Concat(Enumerable.Range(0, (int)aLevel.GetMaxGridX()).Select(x =>
                    {
                        GridObject lObject = aLevel.GetCell((uint)x, (uint)y).GridObject;
                        // The bomb's own cell reads '.' once it has gone off.
                        return lObject == null ? '.' : lObject.GetState() is RemovingState ? 'R' : 'S';
                    }))).ToArray();
                };

                // twelve columns from the left edge: the two columns more than ten away stay
                Assert.Equal(new[] { "SSRRRRRRRRRRRRRR", "SSRRRRRRRRRR.RRR" }, lBlast(TestLevel.Create(
                    "SSSSSSSSSSSSSSSS",
                    "SSSSSSSSSSSSSSSS",
                    "[==============]"), 12));
                // three columns from it: all up to the edge, column 0 too
                Assert.Equal(new[] { "RRRR", "RRR." }, lBlast(TestLevel.Create(
                    "SSSS",
                    "SSSS",
                    "[==]"), 3));
            });
        }

        [Fact]
        public void OnlySelectableObjectsOfTheSameKindSideBySideMakeAGroup()
        {
            GameHost.Invoke(() =>
            {
                TestLevel lLevel = TestLevel.Create(
                    "SSG.",
                    "S.GI",
                    "[==]");
                List<GridObject> lGroup;
                Assert.True(lLevel.FindAdjacentGridObjects(lLevel.GetCell(0, 0).GridObject, out lGroup));
                Assert.Equal(3, lGroup.Count);
                Assert.All(lGroup, o => Assert.IsType<Slate>(o));
                Assert.True(lLevel.FindAdjacentGridObjects(lLevel.GetCell(2, 0).GridObject, out lGroup));
                Assert.Equal(2, lGroup.Count);
                // The lone ore has no neighbour of its kind, so it makes no group.
                Assert.False(lLevel.FindAdjacentGridObjects(lLevel.GetCell(3, 1).GridObject, out lGroup));

                // a falling slate is not selectable, so it joins no group
                lLevel.GetCell(0, 1).GridObject.ChangeState(GridObject.GridObjectTypes.eFallingState);
                Assert.True(lLevel.FindAdjacentGridObjects(lLevel.GetCell(0, 0).GridObject, out lGroup));
                // Only the two slates in row 0 are left in the group.
                Assert.Equal(2, lGroup.Count);
            });
        }

        [Fact]
        public void APausedLevelStaysPausedAndTheChosenDoorCompletesItEvenOutOfTime()
        {
            GameHost.Invoke(() =>
            {
                TestLevel lLevel = TestLevel.Create(
                    "Q...",
                    "[==]");
                lLevel.Update(new GameTime());
                lLevel.Status = Level.LevelStatus.PAUSED;
                // 101 seconds pass while the level is paused; the status it reports stays PAUSED.
                PlayerTime.GetInstance().IncrementTime(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(101)));
                Assert.Equal(Level.LevelStatus.PAUSED, lLevel.GetLevelStatus(new GameTime()));

                lLevel.Status = Level.LevelStatus.PLAYING;
                // Back to playing, the same elapsed time ends the game.
                Assert.Equal(Level.LevelStatus.GAME_OVER, lLevel.GetLevelStatus(new GameTime()));
                lLevel.ExitDoor.NextLevelSelected = true;
                // Choosing the exit door turns the out-of-time level into a completed one.
                Assert.Equal(Level.LevelStatus.COMPLETE, lLevel.GetLevelStatus(new GameTime()));
            });
        }
    }
}

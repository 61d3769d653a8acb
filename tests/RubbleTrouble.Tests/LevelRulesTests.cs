using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using RubbleTrouble.Graphics;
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
                Assert.Equal(624u, lLevel.CalculateScreenCoordX(2));
                Assert.Equal(188u, lLevel.CalculateScreenCoordY(3));
                uint lX = 0, lY = 0;
                lLevel.CalculateGridPosition(655, 219, ref lX, ref lY);
                Assert.Equal(new[] { 2u, 3u }, new[] { lX, lY });
                lLevel.CalculateGridPosition(656, 220, ref lX, ref lY);
                Assert.Equal(new[] { 3u, 4u }, new[] { lX, lY });

                // the top right granite drops through the empty cells down to the platform
                uint lDrop = 0;
                Assert.True(lLevel.CalculateDropDistance(lLevel.GetCell(5, 0).GridObject, ref lDrop));
                Assert.Equal(188u, lDrop);
                Assert.False(lLevel.CalculateDropDistance(lLevel.GetCell(2, 3).GridObject, ref lDrop));

                // the granite on the slate falls off to the left, where nothing holds it; the slate under it stays
                uint lNewX = 0, lNewY = 0;
                Assert.True(lLevel.CalculateFallOff(lLevel.GetCell(2, 2).GridObject, ref lNewX, ref lNewY));
                Assert.Equal(new[] { 592u, 156u }, new[] { lNewX, lNewY });
                Assert.False(lLevel.CalculateFallOff(lLevel.GetCell(2, 3).GridObject, ref lNewX, ref lNewY));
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
                Assert.False(lLevel.FindAdjacentGridObjects(lLevel.GetCell(3, 1).GridObject, out lGroup));

                // a falling slate is not selectable, so it joins no group
                lLevel.GetCell(0, 1).GridObject.ChangeState(GridObject.GridObjectTypes.eFallingState);
                Assert.True(lLevel.FindAdjacentGridObjects(lLevel.GetCell(0, 0).GridObject, out lGroup));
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
                PlayerTime.GetInstance().IncrementTime(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(101)));
                Assert.Equal(Level.LevelStatus.PAUSED, lLevel.GetLevelStatus(new GameTime()));

                lLevel.Status = Level.LevelStatus.PLAYING;
                Assert.Equal(Level.LevelStatus.GAME_OVER, lLevel.GetLevelStatus(new GameTime()));
                lLevel.ExitDoor.NextLevelSelected = true;
                Assert.Equal(Level.LevelStatus.COMPLETE, lLevel.GetLevelStatus(new GameTime()));
            });
        }
    }
}

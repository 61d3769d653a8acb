/*
 * Checks how HighScoreTable ranks scores and keeps its size, using its enumeration, NewHighScore
 * and CountEntries.
 */
using System.Collections.Generic;
using System.Linq;
using RubbleTrouble.Screens;
using Xunit;

namespace RubbleTrouble.Tests
{
    public class HighScoreTableTests
    {
        private static List<string> Ranking(HighScoreTable aTable)
        {
            // Keys are negated scores and each value lists names in order of arrival, so key -900
            // with names [A] gives "900 A".
            return aTable.SelectMany(kvp => kvp.Value.Select(name => -kvp.Key + " " + name)).ToList();
        }

        [Fact]
        public void ScoresAreRankedHighestFirstWithEqualScoresInArrivalOrder()
        {
            HighScoreTable lTable = new HighScoreTable();
            lTable.Add(300, "C");
            lTable.Add(900, "A");
            lTable.Add(300, "D");
            lTable.Add(500, "B");

            Assert.Equal(new[] { "900 A", "500 B", "300 C", "300 D" }, Ranking(lTable));
        }
    
        [Fact]
        public void AFullTableTakesOnlyAScoreAboveItsLowestAndDropsTheLastOfTheLowest()
        {
            HighScoreTable lTable = new HighScoreTable();
            lTable.Add(100, "L1");
            Assert.True(lTable.NewHighScore(50));
            lTable.Add(100, "L2");
            for (int i = 1; i <= 8; i++)
            {
                lTable.Add(100 + i * 10, "P" + i);
            }

            // With the eight extra scores, the table is full at ten entries.
            Assert.Equal(10, lTable.CountEntries());
            // A score equal to the lowest is turned down. Only a score strictly above it gets in.
            Assert.False(lTable.NewHighScore(100));
            Assert.True(lTable.NewHighScore(101));
            // Adding this drops L2, the latest arrival at the lowest score 100. N then joins P5 at
            // 150, after it.
            lTable.Add(150, "N");
            Assert.Equal(10, lTable.CountEntries());
            Assert.Equal(new[] { "L1" }, lTable[-100]);
            Assert.Equal(new[] { "P5", "N" }, lTable[-150]);
        }
    }
}

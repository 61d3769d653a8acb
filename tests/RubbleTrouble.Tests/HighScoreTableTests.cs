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
    }
}

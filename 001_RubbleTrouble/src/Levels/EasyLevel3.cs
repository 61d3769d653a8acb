using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;
using SolveLin.Time;
using Microsoft.Xna.Framework;
using RubbleTrouble.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    internal class EasyLevel3 : Level
    {
        public EasyLevel3(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data,aPlayer2Data,aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string levelName = "Easy Level 3";
            string imageName = "Backgrounds\\cave5";
            uint levelStyle = 1;
            uint levelObjective = 0;
            uint normalScore = 80;
            uint goodScore = 90;
            uint superbScore = 70;
            uint negativePointsLimit = 100;
            string letters = "MMRREEESI";
            uint minimumWordLength = 10;
            uint maximumWordLength = 10;
            uint bonusPercentageChance = 5;
            string[] startTable = new string[]
            {
	            "^XXX^....XX....^XXX^",
                "|...|..........|...|",
                "|...|..........|...|",
                "|...|..........|...|",
                "|...L=]......[=/...|",
                "|..................|",
                "L}................{/",
                ".L}..............{/.",
                "..|..............|..",
                "..|..............|..",
                "..L==============/.Q",
            };

            return new LevelType(levelName,
                    imageName,
                    (LevelStyleType)levelStyle,
                    (LevelObjectiveType)levelObjective,
                    normalScore,
                    goodScore,
                    superbScore,
                    negativePointsLimit,
                    letters,
                    minimumWordLength,
                    maximumWordLength,
                    bonusPercentageChance,
                    startTable);
        }
    }
}

using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;
using SolveLin.Time;
using Microsoft.Xna.Framework;
using RubbleTrouble.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    internal class EasyLevel2 : Level
    {
        public EasyLevel2(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data,aPlayer2Data,aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string levelName = "Easy Level 2";
            string imageName = "Backgrounds\\cave6";
            uint levelStyle = 1;
            uint levelObjective = 0;
            uint normalScore = 100;
            uint goodScore = 100;
            uint superbScore = 80;
            uint negativePointsLimit = 50;
            string letters = "DREGM";
            uint minimumWordLength = 10;
            uint maximumWordLength = 10;
            uint bonusPercentageChance = 5;
            string[] startTable = new string[]
            {
	            "..XX..XX...XX..",
                "...............",
                "...............",
                "[}...^...^...{]",
                ".|...|...|...|.",
                ".|...|...|...|.",
                ".|DDD|RRR|EEE|.",
                ".|DDD|RRR|EEE|.",
                ".|DDD|RRR|EEE|.",
                ".L===~===~===/Q"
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

using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;
using SolveLin.Time;
using Microsoft.Xna.Framework;
using RubbleTrouble.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    internal class MediumLevel1 : Level
    {
        public MediumLevel1(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data,aPlayer2Data,aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string levelName = "Medium Level 1";
            string imageName = "Backgrounds\\cave7";
            uint levelStyle = 1;
            uint levelObjective = 0;
            uint normalScore = 160;
            uint goodScore = 300;
            uint superbScore = 260;
            uint negativePointsLimit = 0;
            string letters = "DDMMGPI";
            uint minimumWordLength = 2;
            uint maximumWordLength = 2;
            uint bonusPercentageChance = 10;
            string[] startTable = new string[]
            {
	            "^XXXXXXXXXXXXXXXXXXX^",
                "|...................|",
                "L=}...............{=/",
                "..|...............|..",
                "..L==].........[==/..",
                ".....................",
                ".....................",
                "...... .[] []........",
                ".....................",
                "....................Q",
                "[===================]"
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

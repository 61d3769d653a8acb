/*
 * Defines the third easy level: an 80-second ROCKFALL level with a CLEAR_THE_SCREEN objective, a
 * 100 ms delay value, five pickups and an eleven-row start table. All of it is returned as one
 * LevelType.
 */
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
            LevelStyleType levelStyle = LevelStyleType.ROCKFALL;
            LevelObjectiveType levelObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint secondsForLevel = 80;
            uint numberOfRocks = 90;
            uint numberToClear = 70;
            // Twice the 50 used by the second easy level.
            uint millisecondDelay = 100;
            string randomObjects = "MMRREEESI";
            uint numberOfDynamiteSticks = 10;
            uint numberOfBags = 10;
            uint numberOfPickups = 5;
            // Each row is 20 characters wide; the comma after the last row does not add an
            // element.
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

            // Same positional order as the other levels; several arguments are uint, so a swap
            // would still compile.
            return new LevelType(levelName,
                    imageName,
                    levelStyle,
                    levelObjective,
                    secondsForLevel,
                    numberOfRocks,
                    numberToClear,
                    millisecondDelay,
                    randomObjects,
                    numberOfDynamiteSticks,
                    numberOfBags,
                    numberOfPickups,
                    startTable);
        }
    }
}

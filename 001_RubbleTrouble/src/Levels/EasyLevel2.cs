/*
 * Defines the second easy level by building one LevelType from fixed values. It is a 100-second
 * ROCKFALL level with a CLEAR_THE_SCREEN objective, its background image, object counts, a string
 * of random object letters and a ten-row start table.
 */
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
            LevelStyleType levelStyle = LevelStyleType.ROCKFALL;
            LevelObjectiveType levelObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint secondsForLevel = 100;
            uint numberOfRocks = 100;
            // The clear count, 80, is below the 100 rocks given above.
            uint numberToClear = 80;
            uint millisecondDelay = 50;
            string randomObjects = "DREGM";
            uint numberOfDynamiteSticks = 10;
            uint numberOfBags = 10;
            uint numberOfPickups = 5;
            // Each of the ten rows is 15 characters wide.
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

            // Arguments are positional, so their order must match the LevelType constructor;
            // several are uint, so swapping two of them would still compile.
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

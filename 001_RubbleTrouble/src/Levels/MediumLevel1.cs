/*
 * Defines the first medium level: a 160-second ROCKFALL level with a CLEAR_THE_SCREEN objective,
 * 300 rocks, a zero delay value and an eleven-row start table 21 characters wide, returned as one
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
            LevelStyleType levelStyle = LevelStyleType.ROCKFALL;
            LevelObjectiveType levelObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint secondsForLevel = 160;
            uint numberOfRocks = 300;
            uint numberToClear = 260;
            // Zero here, where the easy levels use 50 and 100.
            uint millisecondDelay = 0;
            string randomObjects = "DDMMGPI";
            uint numberOfDynamiteSticks = 2;
            uint numberOfBags = 2;
            uint numberOfPickups = 10;
            // Unlike the other rows, the eighth row contains two space characters as well as dots.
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

            // Positional arguments in the same order as the other levels; swapping any two uint
            // counts would still compile.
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

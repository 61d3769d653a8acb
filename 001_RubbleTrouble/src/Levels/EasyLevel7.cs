/*
 * Defines one level's constants and an 11-row, 20-column text map through the DefineLevelData
 * override, returning them as one LevelType.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    class EasyLevel7 : Level
    {
        public EasyLevel7(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            String lName = "Easy Level 7";
            String lBackgroundTexture = "Backgrounds\\cave4";
            LevelStyleType lStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            UInt32 lSecondsForLevel = 150;
            UInt32 lNumberOfRocks = 200;
            // 180 of 200, as in EasyLevel6, but with 150 seconds instead of 160.
            UInt32 lNumberToClear = 180;
            UInt32 lMillisecondDelay = 0;
            // A 22-character string with D repeated ten times; it is passed on unchanged.
            String lRandomObjects = "SRPMMMIGEEEEDDDDDDDDDD";
            // The dynamite, bag and pickup counts are each 2 here, the lowest of these levels.
            UInt32 lNumberOfDynamiteSticks = 2;
            UInt32 lNumberOfBags = 2;
            UInt32 lNumberOfPickups = 2;
            // Every row is 20 characters; the trailing comments number them 0 to 10.
            String[] lLevelData = new String[]
                                        {
                                            "XXXXXXXXXXXXXXXXXXXX", // 0
                                            "....................", // 1
                                            "....................", // 2
                                            "[]................[]", // 3
                                            "....................", // 4
                                            "{=]..............[=}", // 5
                                            "|..................|", // 6
                                            "L===]..........[===/", // 7
                                            "....................", // 8
                                            ".........1.........Q", // 9
                                            "[==================]", // 10
                                        };
            // The order of arguments has to match LevelType's constructor, parameter by parameter.
            return new LevelType(lName, lBackgroundTexture, lStyle, lObjective, lSecondsForLevel, lNumberOfRocks,
                lNumberToClear, lMillisecondDelay, lRandomObjects, lNumberOfDynamiteSticks, lNumberOfBags,
                lNumberOfPickups, lLevelData);
        }
    }
}

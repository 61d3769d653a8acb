/*
 * Defines one level through the DefineLevelData override: timing and count constants plus a
 * 12-row, 20-column text map, packed into a LevelType.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    class MediumLevel4 : Level
    {
        public MediumLevel4(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            String lName = "Medium Level 4";
            String lBackgroundTexture = "Backgrounds\\cave3";
            LevelStyleType lStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            UInt32 lSecondsForLevel = 140;
            UInt32 lNumberOfRocks = 150;
            // lNumberToClear is 130 against 150 rocks, a gap of 20, with lSecondsForLevel at 140.
            UInt32 lNumberToClear = 130;
            // 100 here, between EasyLevel6's 0 and BoxArtLevel's 200.
            UInt32 lMillisecondDelay = 100;
            String lRandomObjects = "DREGGSMIIIP";
            UInt32 lNumberOfDynamiteSticks = 5;
            UInt32 lNumberOfBags = 5;
            // The pickups count (10) is double the dynamite and bag counts (5 each).
            UInt32 lNumberOfPickups = 10;
            // All 12 rows are 20 characters; the row comments run from 0 to 11.
            String[] lLevelData = new String[]
                                        {
                                            "..XX..^..XX..^..XX..", // 0
                                            "......|......|......", // 1
                                            "......|......|......", // 2
                                            "{=].[=/......L=].[=}", // 3
                                            "|..................|", // 4
                                            "|..................|", // 5
                                            "|..................|", // 6
                                            "L=====}......{=====/", // 7
                                            "......|......|......", // 8
                                            "......|......|......", // 9
                                            "......|......|......", // 10
                                            "......L======/.....Q", // 11
                                        };
            // Positional arguments; their order must line up with the LevelType constructor.
            return new LevelType(lName, lBackgroundTexture, lStyle, lObjective, lSecondsForLevel, lNumberOfRocks,
                lNumberToClear, lMillisecondDelay, lRandomObjects, lNumberOfDynamiteSticks, lNumberOfBags,
                lNumberOfPickups, lLevelData);
        }
    }
}

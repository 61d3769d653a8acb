/*
 * Defines one level by returning a LevelType built from constants and an 11-row, 20-column text
 * map.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    class MediumLevel5 :Level
    {
        public MediumLevel5(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont) :
            base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            String lName = "Medium Level 5";
            String lBackgroundTexture = "Backgrounds\\cave5";
            LevelStyleType lStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            UInt32 lSecondsForLevel = 130;
            UInt32 lNumberOfRocks = 200;
            // lNumberToClear is 170 against 200 rocks, 85 %, with lSecondsForLevel at 130.
            UInt32 lNumberToClear = 170;
            // 50 here; the value passes to LevelType unchanged.
            UInt32 lMillisecondDelay = 50;
            // E appears four times in this 11-character string, which is handed on as written.
            String lRandomObjects = "DEEEERGIMSP";
            UInt32 lNumberOfDynamiteSticks = 10;
            UInt32 lNumberOfBags = 10;
            UInt32 lNumberOfPickups = 10;
            // Rows are 20 characters; rows 5 to 9 contain spaces as well as dots, and the last row
            // has no index comment though it is row 10.
            String[] lLevelData = new String[]
                                        {
                                            "XXXXXXXXXXXXXXXXXXXX", // 0
                                            "....................", // 1
                                            "...[==].............", // 2
                                            "....................", // 3
                                            "....................", // 4
                                            "..... {=}...[=].[=].",   // 5
                                            ".... {/.L}..........",   // 6
                                            "... {/...L}.........",   // 7
                                            ". {=/.....L}...[]...",   // 8
                                            " {/........L}......Q",   // 9
                                            "[/..........L======]"                                            
                                        };
            // Argument order must match the LevelType constructor parameter for parameter.
            return new LevelType(lName, lBackgroundTexture, lStyle, lObjective, lSecondsForLevel, lNumberOfRocks,
                lNumberToClear, lMillisecondDelay, lRandomObjects, lNumberOfDynamiteSticks, lNumberOfBags,
                lNumberOfPickups, lLevelData);
        }
    }
}

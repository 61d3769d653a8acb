/*
 * Supplies one level's fixed settings and map by overriding Level's DefineLevelData, which packs
 * them into a LevelType. The map is a 14-row, 15-column grid of single characters, and the counts
 * and timings are plain constants.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    class BoxArtLevel : Level
    {
        public BoxArtLevel(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            // The name is a plain string and need not match the class name.
            String lName = "Easy Level 1";
            String lBackgroundTexture = "Backgrounds\\cave7";
            LevelStyleType lStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            UInt32 lSecondsForLevel = 51;
            UInt32 lNumberOfRocks = 50;
            // lNumberToClear (35) sits below lNumberOfRocks (50), a gap of 15, with
            // lSecondsForLevel at 51.
            UInt32 lNumberToClear = 35;
            UInt32 lMillisecondDelay = 200;
            String lRandomObjects = "GGGGIPDRRREEE";
            UInt32 lNumberOfDynamiteSticks = 15; 
            UInt32 lNumberOfBags = 15;
            UInt32 lNumberOfPickups = 25;
            // Each row is 15 characters wide; the trailing comments give row indexes from 0 at the
            // top to 13.
            String[] lLevelData = new String[]
                                        {
                                            "{=============}", // 0
                                            "|.. ...X......|", // 1
                                            "|.............|", // 2
                                            "|.[===].......|", // 3
                                            "|.......[===].|",  // 4
                                            "|.............|", // 5
                                            "|.............|", // 6
                                            "|.............|", // 7
                                            "|.............|", // 8
                                            "|.............|", // 9
                                            "|.............|", // 10
                                            "|.............|", // 11
                                            "|.............|", // 12
                                            "L=============/"  // 13

                                        };
            // The arguments are positional, so their order has to match the LevelType constructor;
            // swapping two UInt32 values would still compile.
            return new LevelType(lName, lBackgroundTexture, lStyle, lObjective, lSecondsForLevel, lNumberOfRocks,
                lNumberToClear, lMillisecondDelay, lRandomObjects, lNumberOfDynamiteSticks, lNumberOfBags,
                lNumberOfPickups, lLevelData);
        }
    }
}

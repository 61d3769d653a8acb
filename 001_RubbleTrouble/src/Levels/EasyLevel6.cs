/*
 * Defines one level by overriding DefineLevelData with timing and count constants and an 11-row
 * text map, all passed into a LevelType. Nothing here runs beyond building that one object.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    class EasyLevel6 : Level
    {
        public EasyLevel6(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            // The name string is "Level 3", independent of the class name.
            String lName = "Level 3";
            String lBackgroundTexture = "Backgrounds\\cave3";
            LevelStyleType lStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            UInt32 lSecondsForLevel = 160;
            UInt32 lNumberOfRocks = 200;
            // lNumberToClear is 180 against 200 rocks, which is 90 %.
            UInt32 lNumberToClear = 180;
            // Zero here, against 200 in BoxArtLevel; the value passes straight through to
            // LevelType.
            UInt32 lMillisecondDelay = 0;
            String lRandomObjects = "DEGIMPRRRRRRRSSSS";
            UInt32 lNumberOfDynamiteSticks = 5;
            UInt32 lNumberOfBags = 5;
            UInt32 lNumberOfPickups = 5;
            // Rows are 19 characters wide and are indexed 0 to 10 by their trailing comments.
            String[] lLevelData = new String[]
                                        {
                                            "X........X........X", // 0
                                            "...................", // 1
                                            "...................", // 2
                                            "...................", // 3
                                            "{===].........[===}", // 4
                                            "|.................|", // 5
                                            "|.................|", // 6
                                            "|.................|", // 7
                                            "|.................|", // 8
                                            "|........1.......Q|", // 9
                                            "L=================/", // 10
                                        };
            // Positional arguments: the order must follow the LevelType constructor, since the
            // compiler cannot catch two swapped UInt32 values.
            return new LevelType(lName, lBackgroundTexture, lStyle, lObjective, lSecondsForLevel, lNumberOfRocks,
                lNumberToClear, lMillisecondDelay, lRandomObjects, lNumberOfDynamiteSticks, lNumberOfBags,
                lNumberOfPickups, lLevelData);
        }
    }
}

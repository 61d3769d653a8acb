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
            String lName = "Easy Level 1";
            String lBackgroundTexture = "Backgrounds\\cave7";
            LevelStyleType lStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            UInt32 lGoldNuggetRequired = 51;
            UInt32 lTimeForGoldNuggetBonus = 50;
            UInt32 lTimeForSilverNuggetBonus = 35;
            UInt32 lTimeLimit = 200;
            String lRockSizeDefinitionsForLevel = "GGGGIPDRRREEE";
            UInt32 lNumberOfPixelsPerSquareX = 15; 
            UInt32 lNumberOfPixelsPerSquareY = 15;
            UInt32 lMetresPerPixel = 25;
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
            return new LevelType(lName, lBackgroundTexture, lStyle, lObjective, lGoldNuggetRequired, lTimeForGoldNuggetBonus,
                lTimeForSilverNuggetBonus, lTimeLimit, lRockSizeDefinitionsForLevel, lNumberOfPixelsPerSquareX, lNumberOfPixelsPerSquareY,
                lMetresPerPixel, lLevelData);
        }
    }
}

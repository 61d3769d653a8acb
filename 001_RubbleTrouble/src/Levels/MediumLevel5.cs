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
            UInt32 lGoldNuggetRequired = 130;
            UInt32 lTimeForGoldNuggetBonus = 200;
            UInt32 lTimeForSilverNuggetBonus = 170;
            UInt32 lTimeLimit = 50;
            String lRockSizeDefinitionsForLevel = "DEEEERGIMSP";
            UInt32 lNumberOfPixelsPerSquareX = 10;
            UInt32 lNumberOfPixelsPerSquareY = 10;
            UInt32 lMetresPerPixel = 10;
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
            return new LevelType(lName, lBackgroundTexture, lStyle, lObjective, lGoldNuggetRequired, lTimeForGoldNuggetBonus,
                lTimeForSilverNuggetBonus, lTimeLimit, lRockSizeDefinitionsForLevel, lNumberOfPixelsPerSquareX, lNumberOfPixelsPerSquareY,
                lMetresPerPixel, lLevelData);
        }
    }
}

using RubbleTrouble.Levels;
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Levels
{
    class HardLevel1 : Level
    {
        public HardLevel1(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            :base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string lLevelName = "Hard Level 1";
            string lBackground = "Backgrounds\\cave8";
            int lStyle = (int)LevelStyleType.CLEAR_THE_RUBBLE;
            int lObjective = (int)LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lMaxSeconds = 150;
            uint lPointsValue = 170;
            uint lBonusPointsValue = 160;
            uint lTimeLeft = 50;
            string lObjects = "DDDDERGIMSSSSP";
            uint lSquaresX = 5;
            uint lSquaresY = 5;
            uint lNumberOfBags = 5;

            string[] lGridObjects ={"........^X^.........",
                                    ".......{/.L}........",
                                    "......{/...L}.......",
                                    ".....{/.....L}......",
                                    "....{/.......L}....Q",
                                    "{===/.........L====}",
                                    "|..................|",
                                    "|..................|",
                                    "|..................|",
                                    "|..................|",
                                    "L==================/"};

            return new LevelType(lLevelName,
                                 lBackground,
                                 (LevelStyleType) lStyle,
                                 (LevelObjectiveType) lObjective,
                                 lMaxSeconds,
                                 lPointsValue,
                                 lBonusPointsValue,
                                 lTimeLeft,
                                 lObjects,
                                 lSquaresX,
                                 lSquaresY,
                                 lNumberOfBags,
                                 lGridObjects);
       }
    }
}

using RubbleTrouble.Levels;
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Levels
{
    public class EasyQuickPlay : Level
    {
        public EasyQuickPlay(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            :base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string lLevelName = "Level 1";
            string lBackground = "Backgrounds\\cave3";
            int lStyle = (int)LevelStyleType.CLEAR_THE_RUBBLE;
            int lObjective = (int)LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lMaxSeconds = 130;
            uint lPointsValue = 500;
            uint lBonusPointsValue = 430;
            uint lTimeLeft = 0;
            string lObjects = "DDDDDDEEERRRRRRRRGGSS";
            uint lSquaresX = 2;
            uint lSquaresY = 2;
            uint lNumberOfBags = 2;
            string[] lGridObjects ={"XXXXXXXXXXXXXXXXXXXX",
                                    "....................",
                                    "....................",
                                    "....................",
                                    "....................",
                                    "....................",
                                    "....................",
                                    "....................",
                                    "....................",
                                    ".........1.........Q",
                                    "[==================]"};
                                

            return new LevelType(lLevelName,
                                 lBackground,
                                 (LevelStyleType)lStyle,
                                 (LevelObjectiveType)lObjective,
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

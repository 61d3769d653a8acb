/*
 * Defines the first hard level's data by overriding DefineLevelData and packing the values into a
 * LevelType. Compared with EasyQuickPlay it allows 150 seconds instead of 130. It uses far fewer
 * rocks, 170 with 160 to clear, a margin of 10. It passes a delay of 50 instead of 0 and gives
 * five dynamite sticks, bags and pickups instead of two each.
 */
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
            LevelStyleType lStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lMaxSeconds = 150;
            uint lNumberOfRocks = 170;
            uint lNumberToClear = 160;
            uint lMillisecondDelay = 50;
            string lObjects = "DDDDERGIMSSSSP";
            uint lNumberOfDynamiteSticks = 5;
            uint lNumberOfBags = 5;
            uint lNumberOfPickups = 5;

            // The grid keeps the same 11 by 20 shape as the easy layout, with every row here 20
            // characters long.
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

            // Positional arguments, in the same order as in EasyQuickPlay.
            return new LevelType(lLevelName,
                                 lBackground,
                                 lStyle,
                                 lObjective,
                                 lMaxSeconds,
                                 lNumberOfRocks,
                                 lNumberToClear,
                                 lMillisecondDelay,
                                 lObjects,
                                 lNumberOfDynamiteSticks,
                                 lNumberOfBags,
                                 lNumberOfPickups,
                                 lGridObjects);
       }
    }
}

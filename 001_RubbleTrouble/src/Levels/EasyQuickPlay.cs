/*
 * Supplies the data for the easy quick-play level by overriding DefineLevelData; the values are
 * packed into a LevelType for the Level base class, and all behaviour comes from Level.
 */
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
            LevelStyleType lStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            // 130 seconds are allowed, and lNumberToClear (430) is 70 below lNumberOfRocks (500).
            uint lMaxSeconds = 130;
            uint lNumberOfRocks = 500;
            uint lNumberToClear = 430;
            // A zero delay is passed here; HardLevel1 passes 50.
            uint lMillisecondDelay = 0;
            string lObjects = "DDDDDDEEERRRRRRRRGGSS";
            uint lNumberOfDynamiteSticks = 2;
            uint lNumberOfBags = 2;
            uint lNumberOfPickups = 2;
            // The layout has 11 rows, each 20 characters long.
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
                                

            // The arguments are positional, so their order must match the LevelType constructor's
            // parameter order.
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

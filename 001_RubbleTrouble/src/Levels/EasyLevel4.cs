/*
 * Defines the fourth easy level and returns it from DefineLevelData as one LevelType: its name,
 * the cave8 background, the clear-the-rubble style with a clear-the-screen objective, timing, rock
 * counts, random-object letters, starting item counts and an eleven-row grid.
 */
namespace RubbleTrouble.Levels
{

    
    using Microsoft.Xna.Framework.Graphics;


    internal class EasyLevel4 : Level
    {
        /// <summary>
        /// Both player records go unchanged to the base Level constructor.
        /// </summary>
        public EasyLevel4(PlayerData aPlayer1Data,
                  PlayerData aPlayer2Data,
                  SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string lLevelName = "Easy Level 4";
            string lBackground = @"Backgrounds\cave8";
            LevelStyleType lLevelStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lLevelObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lSecondsForLevel = 110;
            uint lNumberOfRocks = 250;
            // lNumberToClear (220) sits below lNumberOfRocks (250), a difference of 30.
            uint lNumberToClear = 220;
            uint lMillisecondDelay = 150;
            string lRandomObjects = "REGIIII";
            uint lNumberOfDynamiteSticks = 5;
            uint lNumberOfBags = 5;
            uint lNumberOfPickups = 5;
            // Each of the eleven rows is 20 characters wide. The '=' letters are the key
            // CentrePlatform looks up for its graphic, and a single Q ends the row above the
            // bottom border.
            string[] lLevelData = new string[]{".........XXX........",
                                              "....................",
                                              "....................",
                                              "....................",
                                              "....................",
                                              "....................",
                                              "......[=]...[=].....",
                                              "....................",
                                              "....................",
                                              "...................Q",
                                              "[==================]"};
            // The arguments are positional and must follow the same LevelType parameter order that
            // every level here uses.
            return new LevelType(  lLevelName,
                                   lBackground,
                                   lLevelStyle,
                                   lLevelObjective,
                                   lSecondsForLevel,
                                   lNumberOfRocks,
                                   lNumberToClear,
                                   lMillisecondDelay,
                                   lRandomObjects,
                                   lNumberOfDynamiteSticks,
                                   lNumberOfBags,
                                   lNumberOfPickups,
                                   lLevelData);
        }
    }
}

/*
 * Defines the second medium level and returns it as one LevelType: a thirteen-row, 21-column grid
 * on the cave1 background with a 100-second limit and 200 rocks, of which 160 are to be cleared.
 * It also sets no millisecond delay, a list of random-object letters, and starting stocks of five
 * dynamite, five bags and ten pickups.
 */
namespace RubbleTrouble.Levels
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using RubbleTrouble.Graphics;
    using SolveLin.ScreenContol;
    using RubbleTrouble.Screens;
    using SolveLin.Graphics;

    internal class MediumLevel2 : Level
    {
        public MediumLevel2(PlayerData aPlayer1Data,
                  PlayerData aPlayer2Data,
                  SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string lLevelName = "Medium Level 2";
            string lBackground = @"Backgrounds\cave1";
            LevelStyleType lLevelStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lLevelObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lSecondsForLevel = 100;
            uint lNumberOfRocks = 200;
            uint lNumberToClear = 160;
            // Zero, as in the demo level, whereas EasyLevel4 uses 150 and Level1a uses 200.
            uint lMillisecondDelay = 0;
            string lRandomObjects = "GGGMMDPPI";
            uint lNumberOfDynamiteSticks = 5;
            uint lNumberOfBags = 5;
            uint lNumberOfPickups = 10;
            // All thirteen rows are 21 characters. The top row breaks its X run with a ^...^ gap,
            // and the next seven rows carry the | ... | shaft that closes with L===/.
            string[] lLevelData = new string[]{"XXXXXXXX^...^XXXXXXXX",
                                              "........|...|........",
                                              "........|...|........",
                                              "........|...|........",
                                              "........|...|........",
                                              "........|...|........",
                                              "........|...|........",
                                              "........L===/........",
                                              ".....................",
                                              ".....................",
                                              ".....................",
                                              "....................Q",
                                              "[===================]"};
            // These arguments are positional. Swapping any two of the uint values would still
            // compile and would silently change the level.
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

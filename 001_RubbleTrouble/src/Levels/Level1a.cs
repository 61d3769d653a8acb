/*
 * Defines the first level and returns it as one LevelType: a ten-row, 20-column bordered grid on
 * the cave1 background with a 200-second limit. It has no rocks to drop and nothing counted to
 * clear, a list of random-object letters, and starting stocks of two dynamite sticks, three bags
 * and four pickups.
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

    public class Level1a : Level
    {
        public Level1a(PlayerData aPlayer1Data,
                  PlayerData aPlayer2Data,
                  SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string lLevelName = "Level 1";
            string lBackground = @"Backgrounds\cave1";
            LevelStyleType lLevelStyle = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lLevelObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lSecondsForLevel = 200;
            // Both rock counts are zero here, unlike the easy and medium levels, which set a drop
            // count and a clear target.
            uint lNumberOfRocks = 0;
            uint lNumberToClear = 0;
            uint lMillisecondDelay = 200;
            string lRandomObjects = "DDDDDDEEEEIIIIIIIGSS";
            uint lNumberOfDynamiteSticks = 2;
            uint lNumberOfBags = 3;
            uint lNumberOfPickups = 4;
            // Every row is 20 characters, including the third, whose tenth character is a space
            // rather than a '.'. The '=' runs use the same letter CentrePlatform loads its graphic
            // for.
            string[] lLevelData = new string[]{"[==================]",
                                              "|..................|",
                                              "|.^.^I^.^ [========|",
                                              "|.|G|I|.|RRRRRRRRRR|",
                                              "|.|G|I|.|RRRRRRRRRR|",
                                              "|.|G|I|.|RRRRRRRRRR|",
                                              "|.|D|I|.|RRRRRRRRRR|",
                                              "|.L===|.L==========|",
                                              "|..RDG|..........DD|",
                                              "L==================Q"};
            // LevelType receives these by position, so the order must match the other level
            // definitions.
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

/*
 * Level built the same way as MediumLevel6 but with its own background, time, rock counts, random
 * object string and map. Its 11 map rows are each written as a whole 20-character string.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace RubbleTrouble.Levels
{
    class MediumLevel7 : Level
    {
        #region Member Variables
        #endregion

        #region Class Methods
        public MediumLevel7(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        /// <summary>
        /// Arguments go to LevelType in constructor order; the uint values could be swapped without
        /// a compile error.
        /// </summary>
        protected override LevelType DefineLevelData()
        {
            string lName = "Medium Level 7";
            string lBackgroundImage = "Backgrounds\\cave7";
            LevelStyleType lStyle = Level.LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = Level.LevelObjectiveType.CLEAR_JEWELS;
            // 120 seconds to clear 90 of 150 rocks, a higher clear ratio than MediumLevel6's 50 of
            // 120 in 100 seconds.
            uint lSecondsForLevel = 120;
            uint lNumberOfRocks = 150;
            uint lNumberToClear = 90;
            uint lMillisecondDelay = 10;
            
            string lRandomObjects = "DDDDDERGIMMMSSSSP";

            uint lNumberOfDynamiteSticks = 10;
            uint lNumberOfBags = 10;
            uint lNumberOfPickups = 10;

            // Eleven rows of exactly 20 characters each, matching MediumLevel6's width even though
            // no row is split into pieces.
            string[] lMapData = new string[] {
                "XXXXXXXXXXXXXXXXXXXX",
                "[========}..........",
                "XXXXXXXXXL========].",
                "..........XXXXXXXXXX",
                ".........{=========]",
                ".[=======/XXXXXXXXXX",
                "XXXXXXXXXX..........",
                "[========}..........",
                "XXXXXXXXXL========].",
                "Q.........XXXXXXXXXX",
                "[==================]"
            };

            return new LevelType( lName, lBackgroundImage, lStyle, lObjective,
                lSecondsForLevel, lNumberOfRocks, lNumberToClear, lMillisecondDelay, lRandomObjects,
                lNumberOfDynamiteSticks, lNumberOfBags, lNumberOfPickups, lMapData);
        }
    #endregion
    }
}

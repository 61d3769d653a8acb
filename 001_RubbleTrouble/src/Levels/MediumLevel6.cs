/*
 * Level whose constructor forwards both players and the font to Level. DefineLevelData supplies
 * every setting as one LevelType: a clear-the-rubble style with a jewel objective, counts for
 * rocks, dynamite, bags and pickups, and an 11-row map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace RubbleTrouble.Levels
{
    class MediumLevel6 : Level
    {
        #region Member Variables
        #endregion

        #region Class Methods
        public MediumLevel6(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        /// <summary>
        /// Builds each setting as a local and passes them to LevelType in the constructor's
        /// parameter order. Several of the arguments are uint, so swapping two of them would still
        /// compile but would silently change the level.
        /// </summary>
        protected override LevelType DefineLevelData()
        {
            string lName = "Medium Level 6";
            string lBackgroundImage = "Backgrounds\\cave6";
            LevelStyleType lStyle = Level.LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType lObjective = Level.LevelObjectiveType.CLEAR_JEWELS;
            // Against MediumLevel7 (120 seconds, 150 rocks, 90 to clear), this level gives less
            // time but has a lower clear target: 50 out of 120.
            uint lSecondsForLevel = 100;
            uint lNumberOfRocks = 120;
            uint lNumberToClear = 50;
            uint lMillisecondDelay = 10;
            
            string lRandomObjects = "DDERGIIIIIIMMMSP";

            uint lNumberOfDynamiteSticks = 10;
            uint lNumberOfBags = 10;
            uint lNumberOfPickups = 10;

            // Each row is ten two-character pieces concatenated into one 20-character string, the
            // same width as every row in MediumLevel7's map.
            string[] lMapData = new string[] {
                "^X" + "^X" + "^X" + "^X" + "^X" +  ".X" + "^X" + "^X" + "^X" + "^X",
                "|." + "|." + "|." + "|." + "V." + ".." + "|." + "|." + "V." + "|.",
                "|." + "|." + "|." + "V." + ".." + ".." + "|." + "|." + ".." + "|.",
                "|." + "V." + "|." + ".." + "^." + ".." + "|." + "|." + "^." + "|.",
                "|." + ".." + "|." + "^." + "|." + ".." + "V." + "|." + "|." + "|.",
                "|." + "^." + "|." + "|." + "|." + "^." + ".." + "|." + "|." + "|.",
                "|." + "|." + "V." + "|." + "|." + "|." + "^." + "|." + "|." + "V.",
                "|." + "|." + ".." + "|." + "|." + "V." + "|." + "V." + "|." + "..",
                "|." + "|." + "^." + "|." + "|." + ".." + "|." + ".." + "|." + "^.",
                "|." + "|." + "|." + "|." + "|." + "^." + "|." + "^." + "|." + "|.",
                "L=" + "~=" + "~=" + "~=" + "~=" + "~=" + "~=" + "~=" + "~=" + "/Q"
            };

            return new LevelType( lName, lBackgroundImage, lStyle, lObjective,
                lSecondsForLevel, lNumberOfRocks, lNumberToClear, lMillisecondDelay, lRandomObjects,
                lNumberOfDynamiteSticks, lNumberOfBags, lNumberOfPickups, lMapData);
        }
    #endregion
    }
}

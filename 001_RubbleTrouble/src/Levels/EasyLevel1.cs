/*
 * Defines one fixed level: the constructor hands the player data and font to Level unchanged, and
 * DefineLevelData returns a single LevelType built from the constants below.
 */
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Levels
{
    public class EasyLevel1 : Level
    {
        public EasyLevel1(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : 
            base(aPlayer1Data,aPlayer2Data,aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string tName = "Easy Level 1";
            string tImage = @"Backgrounds\cave1";
            LevelStyleType tType = LevelStyleType.CLEAR_THE_RUBBLE;
            LevelObjectiveType tObjective = LevelObjectiveType.CLEAR_THE_SCREEN;
            uint tSecondsForLevel = 60;
            uint tNumberOfRocks = 50;
            uint tNumberToClear = 35;
            uint tMillisecondDelay = 200;
            // The letters D, E, I, G and S all have sprite names in
            // TextureLibrary.sLetterToGraphicsName; six D, four E, seven I, one G and two S make
            // twenty characters.
            string tRandomObjects = "DDDDDDEEEEIIIIIIIGSS";
            uint tNumberOfDynamiteSticks = 15;
            uint tNumberOfBags = 15;
            uint tNumberOfPickups = 25;

            // Ten rows of eleven characters each, where ^, |, L, /, {, } and = are platform pieces
            // in TextureLibrary's letter table.
            string[] tGridDefinition = new string[]{
                "^....X....^",
                "|.........|",
                "|.........|",
                "|.........|",
                "L==}   {==/",
                "...|.1.|...",
                "...|...|...",
                "...|...|...",
                "...|...|...",
                "...L===/..Q"};

            // The arguments are positional, so their order must match the LevelType constructor's
            // parameters.
            return new LevelType(tName, tImage, tType, tObjective,
                tSecondsForLevel, tNumberOfRocks, tNumberToClear, tMillisecondDelay,tRandomObjects, tNumberOfDynamiteSticks
                ,tNumberOfBags,tNumberOfPickups,tGridDefinition);
        }
    }
}

/*
 * Defines a DEMO-style level with a CLEAR_JEWELS objective, 20 seconds, 50 rocks and a 200
 * millisecond value. It has nothing to clear and no dynamite, bags or pickups, and D is the only
 * character in its random-object pool. The construction grid is 18 rows by 23 columns with a
 * single X in the top row. As in HighScoreLevel, only a font reaches the base constructor.
 */
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Graphics.Strings;

namespace RubbleTrouble.Levels
{
    class InstructionsLevel : Level
    {
        public InstructionsLevel(SpriteFont aFont)
            : base(null, null, aFont) { }

        protected override LevelType DefineLevelData()
        {
            string lName = "Demo";
            LevelStyleType lStyleType = LevelStyleType.DEMO;
            LevelObjectiveType lObjectiveType = LevelObjectiveType.CLEAR_JEWELS;
            uint lSecondsForLevel = 20;
            // Far fewer rocks than the 1000 in HighScoreLevel, which also uses 0 where this level
            // uses 200 milliseconds.
            uint lNumberOfRocks = 50;
            uint lNumberToClear = 0;
            uint lMillisecondDelay = 200;
            uint lNumberOfDynamiteSticks = 0;
            // A single-character pool; D is the letter Diamond uses in
            // TextureLibrary.sLetterToGraphicsName.
            string lRandomObjects = "D";
            uint lNumberOfBags = 0;
            uint lNumberOfPickups = 0;
            // 18 rows of 23 columns, larger than HighScoreLevel's 16 by 22.
            string[] lConstructionGridChars = new string[18];
            // The only X is at column 19 of the top row.
            lConstructionGridChars[0] = "...................X...";
            lConstructionGridChars[1] = ".......................";
            lConstructionGridChars[2] = ".......................";
            lConstructionGridChars[3] = ".......................";
            lConstructionGridChars[4] = ".......................";
            lConstructionGridChars[5] = ".......................";
            lConstructionGridChars[6] = ".......................";
            lConstructionGridChars[7] = ".......................";
            lConstructionGridChars[8] = ".......................";
            lConstructionGridChars[9] = ".......................";
            lConstructionGridChars[10] = ".......................";
            lConstructionGridChars[11] = ".......................";
            lConstructionGridChars[12] = ".......................";
            lConstructionGridChars[13] = ".......................";
            lConstructionGridChars[14] = ".......................";
            lConstructionGridChars[15] = ".......................";
            lConstructionGridChars[16] = ".......................";
            lConstructionGridChars[17] = ".......................";
            return new LevelType(lName, null, lStyleType, lObjectiveType, lSecondsForLevel,
            lNumberOfRocks, lNumberToClear, lMillisecondDelay, lRandomObjects, lNumberOfDynamiteSticks, lNumberOfBags,
            lNumberOfPickups, lConstructionGridChars);
        }
    }
}

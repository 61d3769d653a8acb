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
            #region new lines
            string lName = "Demo";
            LevelStyleType lStyleType = LevelStyleType.DEMO;
            LevelObjectiveType lObjectiveType = LevelObjectiveType.CLEAR_JEWELS;
            uint lObjectiveTarget = 20;
            uint lTimeLimit = 50;
            uint lPointsRequired = 0;
            uint lNumberOfTurns = 200;
            uint lHints = 0;
            string lGridChars = "D";
            uint lc1Alternatives = 0;
            uint lc2Alternatives = 0;
            uint lc3Alternatives = 0;
            string[] lConstructionGridChars = new string[18];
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
            return new LevelType(lName, null, lStyleType, lObjectiveType, lObjectiveTarget,
            lTimeLimit, lPointsRequired, lNumberOfTurns, lGridChars, lHints, lc1Alternatives,
            lc2Alternatives, lConstructionGridChars);
            #endregion
        }
    }
}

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
            uint lLevelStyle = (uint)LevelStyleType.CLEAR_THE_RUBBLE;
            uint lLevelObjective = (uint)LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lBaseScore = 100;
            uint lMaxPoints = 200;
            uint lTimeToComplete = 160;
            uint lSpin = 0;
            string lInitialBagPositions = "GGGMMDPPI";
            uint lNumBags = 5;
            uint lNumDynamites = 5;
            uint lNumPickups = 10;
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
            return new LevelType(  lLevelName,
                                   lBackground,
                                   (LevelStyleType)lLevelStyle,
                                   (LevelObjectiveType)lLevelObjective,
                                   lBaseScore,
                                   lMaxPoints,
                                   lTimeToComplete,
                                   lSpin,
                                   lInitialBagPositions,
                                   lNumBags,
                                   lNumDynamites,
                                   lNumPickups,
                                   lLevelData);
        }
    }
}

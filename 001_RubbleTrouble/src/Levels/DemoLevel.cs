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

    internal class DemoLevel : Level
    {
        public DemoLevel(SpriteFont aFont)
            : base(null, null, aFont)
        {
        }

        protected override LevelType DefineLevelData()
        {
            string lLevelName = "Demo";
            uint lLevelStyle = (uint)LevelStyleType.DEMO;
            uint lLevelObjective = (uint)LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lBaseScore = 10;
            uint lMaxPoints = 100;
            uint lTimeToComplete = 0;
            uint lSpin = 0;
            string lInitialBagPositions = "GDRE";
            uint lNumBags = 0;
            uint lNumDynamites = 0;
            uint lNumPickups = 0;
            string[] lLevelData = new string[]{"XXXXXXXXXXXXXXXXXXXXXXX",
                                              ".......................",
                                              ".......................",
                                              "......................."};
            return new LevelType(  lLevelName,
                                   null,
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

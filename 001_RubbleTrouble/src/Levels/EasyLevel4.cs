namespace RubbleTrouble.Levels
{

    
    using Microsoft.Xna.Framework.Graphics;


    internal class EasyLevel4 : Level
    {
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
            uint lLevelStyle = (uint)LevelStyleType.CLEAR_THE_RUBBLE;
            uint lLevelObjective = (uint)LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lBaseScore = 110;
            uint lMaxPoints = 250;
            uint lTimeToComplete = 220;
            uint lSpin = 150;
            string lInitialBagPositions = "REGIIII";
            uint lNumBags = 5;
            uint lNumDynamites = 5;
            uint lNumPickups = 5;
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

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
            uint lLevelStyle = (uint)LevelStyleType.CLEAR_THE_RUBBLE;
            uint lLevelObjective = (uint)LevelObjectiveType.CLEAR_THE_SCREEN;
            uint lBaseScore = 200;
            uint lMaxPoints = 0;
            uint lTimeToComplete = 0;
            uint lSpin = 200;
            string lInitialBagPositions = "DDDDDDEEEEIIIIIIIGSS";
            uint lNumBags = 2;
            uint lNumDynamites = 3;
            uint lNumPickups = 4;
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

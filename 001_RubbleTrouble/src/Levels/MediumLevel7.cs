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

        protected override LevelType DefineLevelData()
        {
            string lName = "Medium Level 7";
            string lBackgroundImage = "Backgrounds\\cave7";
            int lStyle = (int)Level.LevelStyleType.CLEAR_THE_RUBBLE;
            int lObjective = (int)Level.LevelObjectiveType.CLEAR_JEWELS;
            uint lTargetScore = 120;
            uint lTimeLimit = 150;
            uint lScorePerTreasure = 90;
            uint i4StarTreasures = 10;
            
            // add enough letters here to cover the number of treasures on the map (limited to 20)
            // for each gate that is opened, add a letter to the list in the same place the number appears on the map
            // so DE G                          I
            //    16                            29
            // for a start point 'E' for Ellie, 'R' for Rubble
            string lLettersToCollect = "DDDDDERGIMMMSSSSP";

            // level results parameters
            uint i5StarScore = 10;
            uint i4StarScore = 10;
            uint i3StarScore = 10;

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

            return new LevelType( lName, lBackgroundImage, (LevelStyleType)lStyle, (LevelObjectiveType)lObjective,
                lTargetScore, lTimeLimit, lScorePerTreasure, i4StarTreasures, lLettersToCollect,
                i5StarScore, i4StarScore, i3StarScore, lMapData);
        }
    #endregion
    }
}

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

        protected override LevelType DefineLevelData()
        {
            string lName = "Medium Level 6";
            string lBackgroundImage = "Backgrounds\\cave6";
            int lStyle = (int)Level.LevelStyleType.CLEAR_THE_RUBBLE;
            int lObjective = (int)Level.LevelObjectiveType.CLEAR_JEWELS;
            uint lTargetScore = 100;
            uint lTimeLimit = 120;
            uint lScorePerTreasure = 50;
            uint i4StarTreasures = 10;
            
            // add enough letters here to cover the number of treasures on the map (limited to 20)
            // for each gate that is opened, add a letter to the list in the same place the number appears on the map
            // so DEG                IIIIIIM M MSP
            //     161 00000002 99999998 76543CDEF0
            string lLettersToCollect = "DDERGIIIIIIMMMSP";

            // level results parameters
            uint i5StarScore = 10;
            uint i4StarScore = 10;
            uint i3StarScore = 10;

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

            return new LevelType( lName, lBackgroundImage, (LevelStyleType)lStyle, (LevelObjectiveType)lObjective,
                lTargetScore, lTimeLimit, lScorePerTreasure, i4StarTreasures, lLettersToCollect,
                i5StarScore, i4StarScore, i3StarScore, lMapData);
        }
    #endregion
    }
}

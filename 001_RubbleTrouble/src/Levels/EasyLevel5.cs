using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;
using RubbleTrouble.Graphics;
using RubbleTrouble.Levels;
using RubbleTrouble.Audio;
using RubbleTrouble.Controls;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Levels
{
    class EasyLevel5 : Level
    {
        public EasyLevel5(PlayerData aPlayer1Data,
                        PlayerData aPlayer2Data,
                        SpriteFont aFont) :
            base (aPlayer1Data, aPlayer2Data, aFont)
        {
        }

        /// <summary>
        /// Define level control setup information
        /// </summary>
        /// <returns></returns>
        protected override LevelType DefineLevelData()
        {
            var lLevelData = new LevelType("Easy Level 5",               // Text name of level
                                            "Backgrounds\\cave2",
                                             LevelStyleType.CLEAR_THE_RUBBLE,
                                             LevelObjectiveType.CLEAR_THE_SCREEN,
                                             90,      // Percentage clear target
                                             100,      // Time available
                                             80,      // Bonus time 
                                             0,       // Bonus percent
                                             "DEEEGGGGIMMPRS",     // Level object percentages
                                             5, 5, 5, // Bags, Dynamite, Swap
                                            new string[]{
                                                        "XXXXXXXXXXXXXXXXXXXX",
                                                        "....................",
                                                        "....................",
                                                        "....................",
                                                        "....[==]............",
                                                        "...........[===]....",
                                                        "....................",
                                                        "[==]............[==]",
                                                        "....................",
                                                        "...................Q",
                                                        "[==================]"
                                                    });

            return lLevelData;
        }
    }
}

/*
 * Defines easy level 5 as a Level subclass. The constructor only forwards both players' data and
 * the font to the base class. The level's setup comes entirely from DefineLevelData: name,
 * background texture path, style and objective, time limit, rock counts, random-object pool, bonus
 * counts and the grid layout.
 */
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
            // The layout has 11 rows of 20 characters. '[', '=' and ']' are the GraphicsFactory
            // codes for left, centre and right platform pieces, and 'Q' places the door at the
            // right end of the tenth row. 80 of the 100 rocks must be cleared within 90 seconds.
            // The 14-letter random pool repeats E three times and G four times, so those letters
            // have more entries.
            return new LevelType("Easy Level 5",               // Text name of level
                                            "Backgrounds\\cave2",
                                             LevelStyleType.CLEAR_THE_RUBBLE,
                                             LevelObjectiveType.CLEAR_THE_SCREEN,
                                             90,      // Seconds for level
                                             100,      // Number of rocks
                                             80,      // Number to clear
                                             0,       // Millisecond delay
                                             "DEEEGGGGIMMPRS",     // Random objects
                                             5, 5, 5, // Dynamite, Bags, Pickups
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
        }
    }
}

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
    /// <summary>
    /// Everything is defined inline, and the trailing comments name each positional argument. Keep
    /// those comments aligned with LevelType's parameter order when adding or moving values.
    /// </summary>
    class MediumLevel3 : Level
    {
        public MediumLevel3(PlayerData aPlayer1Data,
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
            // 230 of 250 rocks must be cleared, a margin of only 20, the tightest ratio of the
            // levels shown. The map has eleven rows of 17 characters, narrower than the 20 or 21
            // columns of the other levels.
            return new LevelType("Medium Level 3",               // Text name of level
                                            "Backgrounds\\cave2",
                                             LevelStyleType.CLEAR_THE_RUBBLE,
                                             LevelObjectiveType.CLEAR_THE_SCREEN,
                                             100,      // Seconds for level
                                             250,      // Number of rocks
                                             230,      // Number to clear
                                             0,       // Millisecond delay
                                             "PPPIIEEER",     // Random objects
                                             5, 5, 10, // Dynamite, Bags, Pickups
                                            new string[]{
                                                        "XXXXXXX...XXXXXXX",
                                                        ".................",
                                                        ".......^.^.......",
                                                        "......{/.L}......",
                                                        ".....{/...L}.....",
                                                        "....{/.....L}....",
                                                        "...{/.......L}...",
                                                        "..{/.........L}..",
                                                        ".{/...........L}.",
                                                        "{/............QL}",
                                                        "L===============/"
                                                    });
        }
    }
}

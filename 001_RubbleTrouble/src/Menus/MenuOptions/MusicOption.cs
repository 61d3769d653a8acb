/*
 * A menu entry that toggles background music. It fills the inherited toggle dictionary with ON and
 * OFF labels keyed by the enum values, starts on whichever one matches AudioPlayer's current Music
 * flag, and each selection flips both the shown toggle and the flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using RubbleTrouble.Graphics;
using RubbleTrouble.Graphics.Strings;
using RubbleTrouble.Audio;

namespace RubbleTrouble.Menus.MenuOptions
{
    class MusicOption : MenuOption
    {
        /// <summary>
        /// ON is 0 and OFF is 1; these values serve both as dictionary keys and as iCurrentToggle.
        /// </summary>
        private enum eToggleOptions
        {
            ON,
            OFF
        };

        public MusicOption(SpriteFont aFont,
                                float aDrawLevel,
                                Color aHighlightColor,
                                Color aUnHighlightColor,
                                Menu aMenu)
            : base(aFont,
                   "Music",
                   null,
                   aDrawLevel,
                   aHighlightColor,
                   aUnHighlightColor,
                   aMenu)
        {
            iToggleOptions = new Dictionary<int, FontString>();
            iToggleOptions.Add((int)eToggleOptions.ON, new FontString(aFont, "ON", aDrawLevel, 0.0f));
            iToggleOptions.Add((int)eToggleOptions.OFF, new FontString(aFont, "OFF", aDrawLevel, 0.0f));
            // Reading the flag creates the AudioPlayer on first use, which loads the title song.
            if (AudioPlayer.GetInstance().Music)
            {
                iCurrentToggle = (int)eToggleOptions.ON;
            }
            else
            {
                iCurrentToggle = (int)eToggleOptions.OFF;
            }
        }

        public override void Selected()
        {
            switch(iCurrentToggle)
            {
                case (int)eToggleOptions.ON:
                    iCurrentToggle = (int)eToggleOptions.OFF;
                    // Setting Music to false stops MediaPlayer, and setting it to true asks
                    // AudioPlayer to start the title track again.
                    AudioPlayer.GetInstance().Music = false;
                    break;
                case (int)eToggleOptions.OFF:
                    iCurrentToggle = (int)eToggleOptions.ON;
                    AudioPlayer.GetInstance().Music = true;
                    break;
            }
        }
    }
}

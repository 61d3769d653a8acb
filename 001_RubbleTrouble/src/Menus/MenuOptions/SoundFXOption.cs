/*
 * Menu entry labelled "Sound FX" that switches sound effects on and off. It builds ON and OFF
 * strings keyed by eToggleOptions and starts on whichever matches AudioPlayer's SoundFX flag. Each
 * selection flips both the shown toggle and that flag, so the two stay in step.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Graphics.Strings;
using RubbleTrouble.Audio;

namespace RubbleTrouble.Menus.MenuOptions
{
    class SoundFXOption : MenuOption
    {
        /// <summary>
        /// the options available to turn the sound on and off.
        /// </summary>
        private enum eToggleOptions
        {
            ON, OFF
        }

        public SoundFXOption(SpriteFont aFont, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor,
            Menu aMenu)
            : base(aFont, "Sound FX", null, aDrawLevel, aHighlightColor, aUnHighlightColor, aMenu)
        {
            iToggleOptions = new Dictionary<int, FontString>();
            // A minimum scale of 0 means these strings are never clamped above zero when their
            // animation shrinks them.
            iToggleOptions.Add((int)eToggleOptions.ON, new FontString(aFont, "ON", aDrawLevel, 0.0f));
            iToggleOptions.Add((int)eToggleOptions.OFF, new FontString(aFont, "OFF", aDrawLevel, 0.0f));

            // Reads the current setting so the option shows the real state when the menu is built.
            iCurrentToggle = AudioPlayer.GetInstance().SoundFX == true ? (int)eToggleOptions.ON : (int)eToggleOptions.OFF;
        }

        public override void Selected()
        {
            // Any value other than ON or OFF matches neither case and leaves the toggle and the
            // flag unchanged.
            switch (iCurrentToggle)
            {
                case (int)eToggleOptions.ON:
                    iCurrentToggle = (int)eToggleOptions.OFF;
                    AudioPlayer.GetInstance().SoundFX = false;
                    break;
                case (int)eToggleOptions.OFF:
                    iCurrentToggle = (int)eToggleOptions.ON;
                    AudioPlayer.GetInstance().SoundFX = true;
                    break;
            }
        }
    }
}

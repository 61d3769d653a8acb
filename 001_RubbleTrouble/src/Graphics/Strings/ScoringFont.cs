/*
 * Creates the floating score labels shown on the playfield. InitialiseScoringFont loads one shared
 * font and must run before CreateScore, which passes that font on. CreateScore builds a FontString
 * at the given position with a colour cycle and an upward movement, then hands it to the level to
 * draw.
 */
using SolveLin.Services;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Levels;
using System.Collections.Generic;

namespace RubbleTrouble.Graphics.Strings
{
    public class ScoringFont
    {
        private static SpriteFont iScoringFont = null;

        static public void InitialiseScoringFont()
        {
            GameServicesObjects lGSO = GameServicesObjects.GetInstance();
            iScoringFont = lGSO.Game.Content.Load<SpriteFont>("ScoringFont");
        }

        public static void CreateScore(Level aLevel, string aScore, int aX, int aY)
        {
            FontString lScore = new FontString(iScoringFont, aScore, 0, 0);
            lScore.SetXY(aX, aY);

            List<FontStringAnimationFrame> lFrames = new List<FontStringAnimationFrame>();

            // The label cycles through white, light grey, grey and light grey.
            lFrames.Add(new FontStringAnimationFrame(0, 1.0f, Color.White, 100));
            lFrames.Add(new FontStringAnimationFrame(0, 1.0f, Color.LightGray, 100));
            lFrames.Add(new FontStringAnimationFrame(0, 1.0f, Color.Gray, 100));
            lFrames.Add(new FontStringAnimationFrame(0, 1.0f, Color.LightGray, 100));
            FontStringAnimationList lList = new FontStringAnimationList(lFrames);

            // A negative Y moves the label up the screen in XNA screen coordinates.
            lList.AddMovementVectors(new Vector2(0.0f, -100.0f), 10.0f, 0.0f);
            lScore.AddAnimationList(lList);

            aLevel.AddToDrawStringList(lScore);
        }
    }
}

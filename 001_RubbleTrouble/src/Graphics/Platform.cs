/*
 * Base for fixed scenery pieces: gravity is off, selection always fails, the score is 0, landing
 * is silent and the awarded-score text is empty. Subclasses therefore need only an animation and a
 * type test.
 */
using System;
using Microsoft.Xna.Framework;                      //Vector2
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Levels;
using RubbleTrouble.Screens;

namespace RubbleTrouble.Graphics
{
    public abstract class Platform : GridObject
    {

        public Platform(Level aLevel)
            : base(aLevel)
        {
        }

        protected override void DefineVelocityAndGravity()
        {
            iGravityEffect = false;
        }

        public override Boolean CanSelect(PlayerData aPlayer)
        {
            return false;
        }

        /// <summary>
        /// Returns false without touching state, flag or overlay, so selecting a platform leaves it
        /// exactly as it was.
        /// </summary>
        public override Boolean Selected(PlayerData aPlayer)
        {
            return false;
        }

        public override void Cancel()
        {
        }

        public override Boolean SetMoving()
        {
            return true;
        }

        public override Boolean SelectionRulesOk()
        {
            //Just a safety precaution. Shouldn't be called. 
            return false;
        }

        public override UInt32 GetScore()
        {
            return 0;
        }
        #region Abstract Implementation

        public override void PlayLandedSoundFX(){ }

        #endregion


        public override string GetScoreAwarded()
        {
            // Returns an empty string rather than "0", unlike Rock's formatted number.
            return "";
        }
    }
}

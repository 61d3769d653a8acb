using System;
using Microsoft.Xna.Framework;
using SolveLin.Graphics;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;

namespace RubbleTrouble.Graphics
{
    /// <summary>
    /// A class that represents a Jewel Gridobject, well animated for added jewel satisfaction.
    /// </summary>
    public abstract class Jewel : GridObject
    {
        //
        // Sparkle overlay
        Sprite2D iSparkleSprite;
        Vector2 iSparklePosition;
        protected Vector2 iSparkleOffset = Vector2.Zero;
        public Random iSparkleRandomizer;

        /// <summary>
        /// One shared source seeds each jewel's own Random (0 to 1999). Jewels created close
        /// together then don't share a time-based seed and sparkle in step.
        /// </summary>
        private static Random sSparkleSeed = new Random();

        public Jewel(Levels.Level aLevel)
            : base(aLevel)
        {
            // Random variable to determine sparkle start.
            iSparkleRandomizer = new Random(sSparkleSeed.Next(2000));
            iSparklePosition = new Vector2();
            // Replaces the static start state set by the base constructor, so jewels are
            // selectable and can fall.
            ChangeState(GridObjectTypes.eStationaryState);

            // Initialise the sparkle animation.
            List<Rectangle> lSparkleList = new List<Rectangle>();
            Rectangle lSparkle1;
            TextureLibrary lTextureLibrary = TextureLibrary.GetInstance();
            // The lookup results are ignored. A missing frame adds an empty rectangle to the
            // animation.
            lTextureLibrary.GetRectangle("SpriteSheet", "sparkle1", out lSparkle1);
            Rectangle lSparkle2, lSparkle3, lSparkle4, lSparkle5;
            lTextureLibrary.GetRectangle("SpriteSheet", "sparkle2", out lSparkle2);
            lTextureLibrary.GetRectangle("SpriteSheet", "sparkle3", out lSparkle3);
            lTextureLibrary.GetRectangle("SpriteSheet", "sparkle4", out lSparkle4);
            lTextureLibrary.GetRectangle("SpriteSheet", "sparkle5", out lSparkle5);
            lSparkleList.Add(lSparkle1);
            lSparkleList.Add(lSparkle2);
            lSparkleList.Add(lSparkle3);
            lSparkleList.Add(lSparkle4);
            lSparkleList.Add(lSparkle5);
            AnimationList lSparkleAnim = new AnimationList(lSparkleList, 1);

            iSparkleSprite = new Sprite2D(TextureLibrary.GetInstance().GetTexture("SpriteSheet"),
                Levels.Level.iSparkleLayer);
            iSparkleSprite.AddAnimation("SPARKLE", lSparkleAnim);
            iSparkleSprite.SetAnimation("SPARKLE");
            iSparkleSprite.SBatch = GameServicesObjects.GetInstance().SpriteBatch;
            // iOrigin is already set by the base constructor, so the sparkle is centred like the
            // jewel.
            iSparkleSprite.Origin = iOrigin;
        }

        /// <summary>
        /// Ensures gravity is set for the JEwel class.
        /// </summary>
        protected override void DefineVelocityAndGravity()
        {
            iGravityEffect = true;
        }

        /// <summary>
        /// Implements an update specific to the Gridobjcts containing crystals.
        /// </summary>
        /// <param name="aGameTime">the current game time</param>
        public override void Update(GameTime aGameTime)
        {
            // The base update runs first, so any state change happens before the sparkle logic.
            base.Update(aGameTime);

            // Check if the overlay is already set.
            if ((iSpriteOverlay == null) && (iSparkleRandomizer.Next(200) == 1))
            {
                // Next(200) equals 1 with odds of 1 in 200 per update, and only while no overlay
                // is showing. Draw releases it when the animation ends.
                iSpriteOverlay = iSparkleSprite;
            }

            if (iSpriteOverlay != null)
            {
                // The sparkle follows the jewel every update, shifted by iSparkleOffset.
                iSparklePosition.X = iPosition.X;
                iSparklePosition.Y = iPosition.Y;
                iSparklePosition = iSparklePosition + iSparkleOffset;
                iSpriteOverlay.Position = iSparklePosition;
            }
        }

        //
        // Selection implementations.
        //
        /// <summary>
        /// Determines whether this Gridobject can be selected.
        /// </summary>
        /// <param name="aPlayer">can the object be selected by the player.</param>
        /// <returns>true if the object is  selectable.</returns>
        public override bool CanSelect(Levels.PlayerData aPlayer)
        {
            // Needs a selectable state and a free bag for this player.
            return SelectionRulesOk() && aPlayer.BagAvailable();
        }

        /// <summary>
        /// Put the necessary GridObject code in to handle a selection event.
        /// </summary>
        /// <param name="aPlayer">Player selecting the grid object.</param>
        /// <returns>true if the square has been added to be demolished.</returns>
        public override bool Selected(Levels.PlayerData aPlayer)
        {
            // Determine whether the object can be selected.
            if (!CanSelect(aPlayer))
            {
                // On failure any earlier mark is cleared, so the next selection starts over at the
                // first step.
                iOverlay1 = Rectangle.Empty;
                iSelectedForDemolition = false;
                return false;
            }

            // Change the selected flag.
            if (iSelectedForDemolition)
            {
                // Second selection of a marked jewel: drop the sparkle and move to removing.
                iSelectedForDemolition = false;
                iSpriteOverlay = null;

                // Change the state so that the object is removed during an ensuing update.
                ChangeState(GridObjectTypes.eRemovingState);
                PlaySelectedAnimation();

                // Play the pickup sound.
                Audio.AudioPlayer.GetInstance().PlayJewelPickupSound();

                // Signal that the score can be increased.
                iOverlay1 = Rectangle.Empty;
            }
            else
            {
                // Put a necklace around the Jewel.
                TextureLibrary.GetInstance().GetRectangle("SpriteSheet", "bag",
                    out iOverlay1);

                // First selection only marks the jewel with the bag overlay. A second selection
                // removes it.
                iSelectedForDemolition = true;
                Audio.AudioPlayer.GetInstance().PlayJewelSelectedSound();
            }

            return true;
        }

        /// <summary>
        /// Handles the cancel event.
        /// </summary>
        public override void Cancel()
        {
            // Drops the mark without removal or sound.
            iOverlay1 = Rectangle.Empty;
            iSelectedForDemolition = false;
        }

        /// <summary>
        /// Prevents this standard Jewel from getting a selected animation associated with it when
        /// acted upon by the player.
        /// </summary>
        /// <returns>true if moving allowed, otherwise false.</returns>
        public override bool SetMoving()
        {
            // Reset state ready for a move.
            return true;
        }

        /// <summary>
        /// Retrieve whether the selection rules are satisfied.
        /// If the object is not selectable return null.
        /// </summary>
        /// <returns>true if the grid object state is such that it can be selected.</returns>
        public override bool SelectionRulesOk()
        {
            return (iCurrentState.Selectable());
        }

        /// <summary>
        /// Retrieve the score associated with operating on this GridObject.
        /// </summary>
        /// <returns>the score associated with this object.</returns>
        public override uint GetScore()
        {
            // Fixed per jewel. GetScoreAwarded reports ScoreAwarded, which is set separately.
            return 150;
        }

        //
        // GridObject abstract implementations
        //
        /// <summary>
        /// Plays a sound when the falling Jewel gridobject has been on the floor for a while.
        /// </summary>
        public override void PlayLandedSoundFX()
        {
            Audio.AudioPlayer.GetInstance().PlayJewelImpactSound();
        }

        /// <summary>
        /// Returns the string representing the score that has been awarded.
        /// </summary>
        public override string GetScoreAwarded()
        {
            // Reports the stored ScoreAwarded, which stays 0 until it is set.
            return ScoreAwarded.ToString();
        }
    }
}

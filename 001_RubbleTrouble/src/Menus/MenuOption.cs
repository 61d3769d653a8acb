/*
 * Shows one menu entry as a text label, optionally followed by a row of toggle choices to its
 * right. The label and the current toggle use the highlight colour, and the other toggles use the
 * un-highlight colour. Subclasses supply Selected, which runs when the entry is picked. While the
 * entry is not hidden and Updating is set, each Update slides the label toward MoveTo if Moving is
 * set, then lays the toggles out after the label's scaled width. Hidden stops both Update and
 * Draw, while Updating gates only Update.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;
using Microsoft.Xna.Framework;
using RubbleTrouble.Graphics.Strings;
using System.Collections.Generic;

namespace RubbleTrouble.Menus
{
    public abstract class MenuOption : DrawableGameComponent
    {
        #region Constants
        /// <summary>
        /// Gap in pixels between the label and the first toggle; the constructor's width and
        /// Update's layout both use it.
        /// </summary>
        private const int iPixelSpace = 10;
        #endregion

        #region Fields
        private FontString iFontString;

        /// <summary>
        /// Null when no toggles were passed, which is what IsToggle tests; keys come from the
        /// caller's dictionary and are compared with iCurrentToggle.
        /// </summary>
        protected Dictionary<int, FontString> iToggleOptions;
        /// <summary>
        /// Key of the toggle drawn highlighted; it starts at 0 and nothing here changes it, so no
        /// toggle is highlighted unless a subclass sets it to an existing key.
        /// </summary>
        protected int iCurrentToggle;

        private GameServicesObjects iGSO;

        private Color iUnHighlightColour;
        private Color iHighlightColour;

        /// <summary>
        /// Width at scale 1, including the toggles and their gaps when present; it is not
        /// recomputed when Scale changes.
        /// </summary>
        private int iSizeXPixels;
        private int iSizeYPixels;

        protected Menu iMenu;
        
        protected bool iHidden;
        protected bool iUpdating;
        
        private Vector2 iMoveTo;
        private bool iMoving;

        private float iStartVelocity;
        private float iAcceleration;
        #endregion

        #region Abstract Methods
        public abstract void Selected();
        #endregion

        #region Properties
        public float StartVelocity
        {
            get { return iStartVelocity; }
            set { iStartVelocity = value; }
        }

        public float Acceleration
        {
            get { return iAcceleration; }
            set { iAcceleration = value; }
        }

        public Vector2 MoveTo
        {
            get { return iMoveTo; }
            set { iMoveTo = value; }
        }

        /// <summary>
        /// Sets or Gets whether the MenuOption is currently sliding onscreen.
        /// </summary>
        public bool Moving
        {
            get { return iMoving; }
            set { iMoving = value; }
        }

        /// <summary>
        /// Sets or Gets whether to Hide the MenuOption
        /// </summary>
        public bool Hidden
        {
            get { return iHidden; }
            set { iHidden = value; }
        }

        /// <summary>
        /// Sets or Gets whether to update the MenuOption
        /// </summary>
        public bool Updating
        {
            get { return iUpdating; }
            set { iUpdating = value; }
        }

        public Menu Menu
        {
            get { return iMenu; }
            set { iMenu = value; }
        }

        public int SizeXPixels
        {
            get { return iSizeXPixels; }
        }


        public int SizeYPixels
        {
            get { return iSizeYPixels; }
        }

        public Vector2 Position
        {
            get { return iFontString.Position; }
            set { iFontString.Position = value; }
        }

        public bool IsToggle
        {
            get { return iToggleOptions != null; }
        }

        public float Scale
        {
            get { return iFontString.Scale; }
            set { iFontString.Scale = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Measures the label and builds one FontString per toggle value; MoveTo slides default to
        /// a velocity and acceleration of 1. For example, a 100-pixel label with toggles 30 and 40
        /// pixels wide gives SizeXPixels = 100 + 10 + (35 + 45) = 190.
        /// </summary>
        public MenuOption(SpriteFont aFont, string aText, Dictionary<int, string> aToggleOptions, float aDrawLevel, Color aHighlightColor, Color aUnHighlightColor, Menu aMenu)
            : base(GameServicesObjects.GetInstance().Game)
        {
            iMenu = aMenu;
            iHidden = false;
            iStartVelocity = 1.0f;
            iAcceleration = 1.0f;

            iGSO = GameServicesObjects.GetInstance();

            iFontString = new FontString(aFont, aText, aDrawLevel, 0.0f);
            // Zero origin makes Position the top-left corner, which the toggle layout in Update
            // relies on.
            iFontString.Origin = Vector2.Zero;

            iSizeXPixels = (int)iFontString.MeasurementPixels.X;
            iSizeYPixels = (int)iFontString.MeasurementPixels.Y;

            iUnHighlightColour = aUnHighlightColor;
            iHighlightColour = aHighlightColor;
            iFontString.Colour = iUnHighlightColour;

            if (aToggleOptions != null)
            {
                iToggleOptions = new Dictionary<int, FontString>();
                int lImageStart = 0;

                foreach (KeyValuePair<int, String> lPair in aToggleOptions)
                {
                    FontString lToggleFontString = new FontString(aFont, lPair.Value, aDrawLevel, 0.0f);
                    // Each toggle counts its width plus a 5-pixel gap, the same spacing Update
                    // uses.
                    lImageStart += (int)lToggleFontString.MeasurementPixels.X + 5;

                    iToggleOptions.Add(lPair.Key, lToggleFontString);
                }

                iSizeXPixels += iPixelSpace + lImageStart;
            }
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Besides the colour change, the label grows by 10 percent, and Update copies that scale
        /// to every toggle.
        /// </summary>
        public void Highlighted()
        {
            iFontString.Colour = iHighlightColour;
            Scale = 1.1f;
        }

        public void UnHighlight()
        {
            iFontString.Colour = iUnHighlightColour;
            Scale = 1.0f;
        }
        #endregion

        #region XNA Interface
        public override void Update(GameTime aGameTime)
        {
            if (!iHidden && iUpdating)
            {
                // The && means MoveTo runs only while Moving is set; when it returns true the
                // label has reached the target and the slide ends.
                if (iMoving &&
                    iFontString.MoveTo((int)iMoveTo.X, (int)iMoveTo.Y, aGameTime.TotalGameTime, iStartVelocity, iAcceleration, 0.1f, true))
                {
                    iMoving = false;
                }

                iFontString.Update(aGameTime.TotalGameTime);
                if (iToggleOptions != null)
                {
                    // The first toggle starts after the label's scaled width plus the gap. For
                    // example, X 50, width 100 and scale 1.1 give 50 + 110 + 10 = 170.
                    int lNextStart = (int)(iFontString.Position.X + (iFontString.MeasurementPixels.X * Scale + iPixelSpace));

                    foreach (KeyValuePair<int, FontString> lPair in iToggleOptions)
                    {
                        FontString lFS = lPair.Value;
                        // Origin is reset every frame so each toggle is also positioned by its
                        // top-left corner.
                        lFS.Origin = Vector2.Zero;

                        Vector2 lPosition = lFS.Position;

                        if (lPair.Key == iCurrentToggle)
                        {
                            lFS.Colour = iHighlightColour;
                            lFS.Scale = Scale;
                        }
                        else
                        {
                            lFS.Colour = iUnHighlightColour;
                            lFS.Scale = Scale;
                        }
                        lPosition.X = (float)lNextStart;
                        // Toggles share the label's Y, so they follow the label while it slides.
                        lPosition.Y = iFontString.Position.Y;
                        lFS.Position = lPosition;

                        // Advances by this toggle's scaled width plus 5 pixels; the order comes
                        // from the dictionary's enumeration.
                        lNextStart += (int)(lFS.MeasurementPixels.X * lFS.Scale) + 5;
                    }
                }

                base.Update(aGameTime);
            }
        }


        public override void Draw(GameTime aGameTime)
        {
            if (!iHidden)
            {
                iFontString.Draw(aGameTime);

                if (iToggleOptions != null)
                {
                    foreach (KeyValuePair<int, FontString> lPair in iToggleOptions)
                    {
                        FontString lFS = lPair.Value;
                        lFS.Draw(aGameTime);
                    }
                }
                base.Draw(aGameTime);
            }
        }
        #endregion
    }
}

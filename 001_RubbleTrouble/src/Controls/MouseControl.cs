/*
 * Turns mouse and keyboard input into one direction and one button choice per frame. The cursor is
 * kept at the viewport center. Each GetMovement call measures how far the cursor has drifted,
 * reports the direction once the drift passes 20 pixels, and snaps the cursor back. Left-button
 * timing lives in fields between calls, so GetMovement has to run every frame with the running
 * game time. Escape overrides any button with QUIT.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SolveLin.Services;

namespace RubbleTrouble.Controls
{
    public class MouseControl : SelectorControl
    {
        #region Member Variables

        /// <summary>
        /// Press length in milliseconds under which a released left button gives SELECT; a press of
        /// this length or longer gives nothing on release.
        /// </summary>
        private const int iMoveButtonPressDuration = 200;
        private Vector2 iCurrPos;
        private Vector2 iCenter;

        /// <summary>
        /// Per-axis drift in pixels that must be strictly exceeded before a direction is reported;
        /// a drift of exactly 20 reports nothing.
        /// </summary>
        private int iYtolerance = 20;
        private int iXtolerance = 20;

        private TimeSpan iLeftButtonPressStartTime = TimeSpan.Zero;
        private TimeSpan iLeftButtonPressDuration = TimeSpan.Zero;

        private bool iLeftButtonClick;
        private GameServicesObjects iGSO;

        #endregion

        public MouseControl()
        {
            iGSO = GameServicesObjects.GetInstance();
            SetMouseToCenter();
        }

        private void SetMouseToCenter()
        {
            Viewport lViewport = iGSO.Graphics.GraphicsDevice.Viewport;
            Mouse.SetPosition(lViewport.Width / 2, iGSO.Graphics.GraphicsDevice.Viewport.Height / 2);
            // Integer division, so an 801-pixel-wide viewport centers at 400.
            iCenter = new Vector2(iGSO.Graphics.GraphicsDevice.Viewport.Width / 2, iGSO.Graphics.GraphicsDevice.Viewport.Height / 2);
            iCurrPos = iCenter;
        }

        public override void GetMovement(GameTime aGameTime, ref MovementDirectionType aDirection, ref ButtonSelectionType aButton)
        {
            aDirection = MovementDirectionType.NULL;
            aButton = ButtonSelectionType.NULL;


            MouseState lMouseState = Mouse.GetState();
            KeyboardState lKeyboardState = Keyboard.GetState();
            

            iCurrPos = new Vector2(lMouseState.X, lMouseState.Y);

            if (iCurrPos != iCenter)
            {
                // Example: with the cursor at center plus (30, -10), the Y drift of 10 is within
                // tolerance and the X drift of 30 gives EAST. At (30, -30) both axes fire, giving
                // NORTH | EAST, because both diffs are taken before the first recentering.
                int lXdiff = (int)iCurrPos.X - (int)iCenter.X;
                int lYdiff = (int)iCurrPos.Y - (int)iCenter.Y;
                if (Math.Abs(lYdiff) > iYtolerance)
                {
                    if (lYdiff < 0)
                    {
                        aDirection |= MovementDirectionType.NORTH;
                    }
                    else if (lYdiff > 0)
                    {
                        aDirection |= MovementDirectionType.SOUTH;
                    }
                    SetMouseToCenter();
                }
                if (Math.Abs(lXdiff) > iXtolerance)
                {
                    if (lXdiff < 0)
                    {
                        aDirection |= MovementDirectionType.WEST;
                    }
                    else if (lXdiff > 0)
                    {
                        aDirection |= MovementDirectionType.EAST;
                    }
                    SetMouseToCenter();
                }
            }
            if (lMouseState.LeftButton == ButtonState.Pressed)
            {
                // Once a key has been pressed, start timing
                if (!iLeftButtonClick)
                {
                    iLeftButtonPressStartTime = aGameTime.TotalGameTime;
                }
                iLeftButtonClick = true;
                // Updated only while the button is held, so the release test uses the time up to
                // the last pressed frame. A press from 1000 to 1150 ms gives SELECT.
                iLeftButtonPressDuration = aGameTime.TotalGameTime - iLeftButtonPressStartTime;

                aButton = ButtonSelectionType.MOVE;
            }
            else if (iLeftButtonClick && lMouseState.LeftButton == ButtonState.Released)
            {
                if (iLeftButtonPressDuration.TotalMilliseconds < iMoveButtonPressDuration)
                {
                    aButton = ButtonSelectionType.SELECT;
                }
                iLeftButtonClick = false;
            }
            else if (lMouseState.RightButton == ButtonState.Pressed)
            {
                aButton = ButtonSelectionType.CANCEL;
            }

            if (lKeyboardState.IsKeyDown(Keys.Escape))
            {
                aButton = ButtonSelectionType.QUIT;
            }
        }
    }
}

/*
 * Turns the keyboard state into one menu or game move per call, reporting a direction and a button
 * through ref arguments that are reset to NULL first. Arrow keys and LeftControl are rate-limited
 * by timestamps kept between calls. Space, LeftShift and Escape are reported on every call while
 * held.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace RubbleTrouble.Controls
{
    public class KeyboardControl : SelectorControl
    {
        /// <summary>
        /// Minimum gap in milliseconds between two reported moves, or between two SELECT reports.
        /// TimeSpan.Zero in the start-time fields means no report has happened yet.
        /// </summary>
        private const uint iMovementDelay = 200;
        private const uint iSelectionDelay = 200;
        private TimeSpan iMovementStartTime = TimeSpan.Zero;
        private TimeSpan iSelectionStartTime = TimeSpan.Zero;

        public override void GetMovement(GameTime aGameTime, ref MovementDirectionType aDirection, ref ButtonSelectionType aButton)
        {
            aDirection = MovementDirectionType.NULL;
            aButton = ButtonSelectionType.NULL;

            KeyboardState keyboardState = Keyboard.GetState();
            TimeSpan timeSinceMovement = aGameTime.TotalGameTime - iMovementStartTime;
            TimeSpan timeSinceSelection = aGameTime.TotalGameTime - iSelectionStartTime;

            // Example: Up is pressed at 1000 ms and NORTH is reported, so the start time becomes
            // 1000. At 1100 ms, 100 is less than 200 and no direction is reported. At 1200 ms
            // NORTH is reported again.
            if (iMovementStartTime == TimeSpan.Zero || timeSinceMovement.TotalMilliseconds >= iMovementDelay)
            {
                // Only one direction is reported per call. The order of priority is Up, Right,
                // Down, Left, so pressing Up and Left together gives NORTH.
                if (keyboardState.IsKeyDown(Keys.Up))
                    aDirection |= MovementDirectionType.NORTH;
                else if (keyboardState.IsKeyDown(Keys.Right))
                    aDirection |= MovementDirectionType.EAST;
                else if (keyboardState.IsKeyDown(Keys.Down))
                    aDirection |= MovementDirectionType.SOUTH;
                else if (keyboardState.IsKeyDown(Keys.Left))
                    aDirection |= MovementDirectionType.WEST;

                if (aDirection != MovementDirectionType.NULL)
                    iMovementStartTime = aGameTime.TotalGameTime;
            }

            // Button priority is LeftControl, Space, LeftShift, Escape. While LeftControl is held
            // inside its 200 ms gap, the button stays NULL and the lower keys are not checked.
            if (keyboardState.IsKeyDown(Keys.LeftControl))
            {
                if (iSelectionStartTime == TimeSpan.Zero || timeSinceSelection.TotalMilliseconds >= iSelectionDelay)
                {
                    aButton = ButtonSelectionType.SELECT;
                    iSelectionStartTime = aGameTime.TotalGameTime;
                }
            }
            else if (keyboardState.IsKeyDown(Keys.Space))
            {
                aButton = ButtonSelectionType.CANCEL;
            }
            else if (keyboardState.IsKeyDown(Keys.LeftShift))
            {
                aButton = ButtonSelectionType.MOVE;
            }
            else if (keyboardState.IsKeyDown(Keys.Escape))
            {
                aButton = ButtonSelectionType.QUIT;
            }
        }
    }
}

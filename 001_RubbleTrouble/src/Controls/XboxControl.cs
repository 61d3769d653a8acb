/*
 * Turns Xbox gamepad state into one direction and one button event per call, for menus and levels
 * to act on. SelectorControl defines the two event enums and the single GetMovement call.
 * XboxControl's override clears both outputs and then either reads the locked main pad or scans
 * for one. It locks onto the first connected pad that produces any input, keeping its index in the
 * shared GameServicesObjects singleton, and releases it when that pad disconnects. Timestamps kept
 * across calls limit how often a move repeats and split the A button into a held MOVE and a
 * short-press SELECT.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SolveLin.Services;

namespace RubbleTrouble.Controls
{
    /// <summary>
    /// The various types of game controllers
    /// </summary>
    public abstract class SelectorControl
    {
        /// <summary>
        /// Button selection types
        /// </summary>
        public enum ButtonSelectionType
        {
            NULL,
            SELECT,
            MOVE,
            CANCEL,
            QUIT
        }

        /// <summary>
        /// Movement selection types
        /// </summary>
        [Flags]
        public enum MovementDirectionType
        {
            /// <summary>
            /// Each base direction is a single bit, so one vertical and one horizontal bit can be
            /// ORed into the diagonals below, and 0 means no movement.
            /// </summary>
            NULL       = 0,
            NORTH      = 1,
            EAST       = 2,
            SOUTH      = 4,
            WEST       = 8,
            /// <summary>
            /// XboxControl tests vertical and horizontal input separately, so it can return these
            /// combined values.
            /// </summary>
            NORTH_WEST = NORTH|WEST,
            NORTH_EAST = NORTH|EAST,
            SOUTH_WEST = SOUTH|WEST,
            SOUTH_EAST = SOUTH|EAST,
        }

        public abstract void GetMovement(GameTime aGameTime, ref MovementDirectionType aDirection, ref ButtonSelectionType aButton);
    }

    /// <summary>
    /// Xbox 360 game controller
    /// </summary>
    class XboxControl : SelectorControl
    {        
        /// <summary>
        /// Base gap between repeated movement events while a direction is held.
        /// </summary>
        const uint iMovementDelay = 350;     // Repeat delay in ms
        /// <summary>
        /// Subtracted from the base gap in proportion to stick deflection. Full deflection (1.0)
        /// gives 350 - 250 = 100 ms, and deflection 0.6 gives 350 - 150 = 200 ms. D-pad input with
        /// a centred stick keeps the full 350 ms.
        /// </summary>
        const uint iAnalogueReduceDelay = 250;   // Amount to half the delay for analogue controls
        const uint iSelectionDelay = 200;     // Repeat delay in ms
        /// <summary>
        /// An A press released before this many ms reports SELECT. A longer hold reports only MOVE
        /// while held.
        /// </summary>
        const int iMoveButtonPressDuration = 200; // Min time to press for move

        /// <summary>
        /// Game time of the last movement event. Zero means none yet, so the first movement is
        /// accepted at once.
        /// </summary>
        TimeSpan   iMovementStartTime    = TimeSpan.Zero;
        TimeSpan   iSelectionStartTime   = TimeSpan.Zero;
        /// <summary>
        /// Game time at which the current A hold began.
        /// </summary>
        TimeSpan   iSelectPressedStartTime = TimeSpan.Zero;

        /// <summary>
        /// True while A was down on the previous call. This lets the code detect the first frame of
        /// a press and the frame of release.
        /// </summary>
        bool       iSelectPressed = false;
        /// <summary>
        /// Length of the current or most recent A hold, refreshed on each call while A is down.
        /// </summary>
        TimeSpan   iSelectPressDuration = TimeSpan.Zero;

        /// <summary>
        /// Shared singleton that holds the main player's pad index and whether one is selected.
        /// </summary>
        GameServicesObjects iGSO;

        public XboxControl()
        {
            iGSO = GameServicesObjects.GetInstance();
        }

        /// <summary>
        /// Virtual interface to get input movements
        /// </summary>
        /// <param name="aGameTime"></param>
        /// <param name="aDirection"></param>
        /// <param name="aButton"></param>
        public override void GetMovement(GameTime aGameTime, ref MovementDirectionType aDirection, ref ButtonSelectionType aButton)
        {
            GamePadState lPadState;
            // Determine new direction
            aDirection = MovementDirectionType.NULL;
            // Both outputs are cleared first, so the caller sees NULL whenever no pad is read or
            // nothing is pressed.
            aButton    = ButtonSelectionType.NULL;

            // Is main player defined
            if (iGSO.MainPlayerIndexSelected)
            {
                // Once a main player is locked in, only that pad is read.
                lPadState = GamePad.GetState(iGSO.MainPlayerIndex);
                if (lPadState.IsConnected)
                {
                    GetControllerMovement(aGameTime, lPadState, ref aDirection, ref aButton);
                }
                else
                {
                    // Main controller not connected
                    iGSO.MainPlayerIndexSelected = false;
                }
                // Returning here skips the scan. After a disconnect this call reports nothing, and
                // the next call searches all four pads again.
                return;
            }

            // Look for a controller for the main player
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                // Pads are tried in order One to Four. The first connected pad whose input
                // produces any event becomes the main player.
                lPadState = GamePad.GetState(playerIndex);
                if (lPadState.IsConnected)
                {
                    GetControllerMovement(aGameTime, lPadState, ref aDirection, ref aButton);

                    // Any event claims the pad. Connected pads with no input still run through
                    // GetControllerMovement, which updates the shared A-button timing state.
                    if (aButton != ButtonSelectionType.NULL || aDirection != MovementDirectionType.NULL)
                    {
                        // Main player found
                        iGSO.MainPlayerIndexSelected = true;
                        iGSO.MainPlayerIndex = playerIndex;
                        break;
                    }
                }
            }
        }

        private void GetControllerMovement(GameTime aGameTime, GamePadState aPadState, ref MovementDirectionType aDirection, ref ButtonSelectionType aButton)
        {
            TimeSpan lMovementTimeDiff = aGameTime.TotalGameTime - iMovementStartTime;
            TimeSpan lSelectionTimeDiff = aGameTime.TotalGameTime - iSelectionStartTime;

            // Is the stick actually causing movement already. Want analogue movement to be faster
            float lMovDist = Math.Max(Math.Abs(aPadState.ThumbSticks.Left.Y), Math.Abs(aPadState.ThumbSticks.Left.X));
            // lMovDist is the larger axis magnitude, from 0 to 1. The product is truncated to
            // whole ms: 0.5 gives 125, so movement repeats every 225 ms.
            uint lAnalogueFaster = (uint)(iAnalogueReduceDelay * lMovDist);
            // Movement is sampled only when no move has happened yet or the repeat gap has passed.
            // Between repeats, direction stays NULL.
            if ((iMovementStartTime == TimeSpan.Zero) ||
                (lMovementTimeDiff.TotalMilliseconds >= (iMovementDelay - lAnalogueFaster)))
            {
                // Up
                if ((aPadState.ThumbSticks.Left.Y > 0.0f) ||
                    (aPadState.DPad.Up == ButtonState.Pressed))
                {
                    // Because of the else-if, up wins over down. NORTH and SOUTH are never set
                    // together, and the same holds for EAST and WEST below.
                    aDirection |= MovementDirectionType.NORTH;
                }
                // Down
                else if ((aPadState.ThumbSticks.Left.Y < 0.0f) ||
                        (aPadState.DPad.Down == ButtonState.Pressed))
                {
                    aDirection |= MovementDirectionType.SOUTH;
                }
                // Right
                if ((aPadState.ThumbSticks.Left.X > 0.0f) ||
                    (aPadState.DPad.Right == ButtonState.Pressed))
                {
                    aDirection |= MovementDirectionType.EAST;
                }
                // Left
                else if ((aPadState.ThumbSticks.Left.X < 0.0f) ||
                            (aPadState.DPad.Left == ButtonState.Pressed))
                {
                    aDirection |= MovementDirectionType.WEST;
                }

                if (aDirection != MovementDirectionType.NULL)
                {
                    // The timer restarts only when a move is emitted. After idle frames the gap
                    // has long passed, so a fresh press moves immediately.
                    iMovementStartTime = aGameTime.TotalGameTime;
                }
            }

            // A is handled first. While A is down, or on the frame it is released, B, Start and X
            // are not checked.
            if (aPadState.IsButtonDown(Buttons.A))
            {
                if (iSelectPressed == false)
                {
                    // The start is recorded only on the first frame of a hold.
                    iSelectPressedStartTime = aGameTime.TotalGameTime;
                }
                iSelectPressed = true;
                iSelectPressDuration = aGameTime.TotalGameTime - iSelectPressedStartTime;

                // MOVE is reported on every frame A is held, including the first.
                aButton = ButtonSelectionType.MOVE;
            }
            else if (iSelectPressed && aPadState.IsButtonUp(Buttons.A))
            {
                // Small press is select
                if (iSelectPressDuration.TotalMilliseconds < iMoveButtonPressDuration)
                {
                    // Example: a press lasting 150 ms gives SELECT on release. A 300 ms press
                    // gives no event on release.
                    aButton = ButtonSelectionType.SELECT;
                }
                // Reset so that the next press records a new start time.
                iSelectPressed = false;
            }
            else if (aPadState.IsButtonDown(Buttons.B))
            {
                aButton = ButtonSelectionType.CANCEL;
            }
            else if (aPadState.IsButtonDown(Buttons.Start))
            {
                aButton = ButtonSelectionType.QUIT;
            }
            else if (aPadState.IsButtonDown(Buttons.X))
            {
                // The check has no edge detection, so the trial-mode simulation flips on every
                // call in which X is down.
                Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = !Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode;
            }
        }
    }
}

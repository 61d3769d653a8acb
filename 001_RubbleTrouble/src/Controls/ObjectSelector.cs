/*
 * Drives the on-screen cursor that the player steers over the level grid with a SelectorControl,
 * one cell per reported direction. Each Update reads one direction and one button from the
 * controller, applies the direction, then the button, then snaps the cursor to its new cell.
 * SELECT first marks a connected group of objects found by the level, and a second SELECT on a
 * marked object demolishes and scores the group. MOVE, held down, drags one stationary object cell
 * by cell into empty cells and spends a player pickup on release if it moved. CANCEL clears the
 * marks and QUIT pauses a level still in progress.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Graphics;
using RubbleTrouble.Levels;
using RubbleTrouble.Audio;
using System.Collections.Generic;
using SolveLin.Services;

namespace RubbleTrouble.Controls
{
    class ObjectSelector : Sprite2D
    {
        SelectorControl iController = null;
        SelectorControl.MovementDirectionType iCurrentDirection = SelectorControl.MovementDirectionType.NULL;
        const double iKeyPressDelay = 300.0;
        const double iDirectionDelay = 100.0;
        PlayerData iPlayer = null;

        GameServicesObjects iGSO = GameServicesObjects.GetInstance();

        /// <summary>
        /// The group marked by a first SELECT, or null when nothing is marked; filled by
        /// Level.FindAdjacentGridObjects and cleared on cancel or demolition.
        /// </summary>
        List<GridObject> iSelectedObjects = null;
        System.TimeSpan iButtonPressTime;
        System.TimeSpan iDirectionTime;
        /// <summary>
        /// The object being dragged, or null; it stays set only as long as the controller keeps
        /// reporting MOVE every frame.
        /// </summary>
        GridObject iMoveObject = null;
        /// <summary>
        /// Set once the dragged object has actually reached another cell, so ending the drag spends
        /// a pickup only for a real move, not for a press without movement.
        /// </summary>
        bool iUsedAMove = false;
        /// <summary>
        /// Set by HandleDirection when a valid target cell was found; Update consumes it in the
        /// same frame to move the cursor.
        /// </summary>
        bool iMoving = false;
        Level iLevel = null;

        /// <summary>
        /// Starts the cursor at the level's start position, with iOrigin set to half a grid square
        /// in each axis.
        /// </summary>
        public ObjectSelector(Level aLevel, SelectorControl aControl, PlayerData aPlayer)
            : base(TextureLibrary.GetInstance().GetTexture("SpriteSheet"), Level.iSelectorLayer)
        {
            iController = aControl;
            iButtonPressTime = TimeSpan.Zero;
            iPlayer = aPlayer;
            iLevel = aLevel;
            Position = iLevel.iStartPosition;
            iOrigin = new Vector2(iLevel.iNumberOfPixelsPerSquareX / 2, iLevel.iNumberOfPixelsPerSquareY / 2);
            DefineAnimation();
        }

        /// <summary>
        /// Builds a single-frame STATIC animation from the selector's sprite-sheet rectangle and
        /// selects it.
        /// </summary>
        protected void DefineAnimation()
        {
            List<Rectangle> selectorModeFrame = new List<Rectangle>();
            Rectangle spriteRectangle;

            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["SCTOR"], out spriteRectangle))
            {
                selectorModeFrame.Add(spriteRectangle);

                AnimationList selectorMode = new AnimationList(selectorModeFrame, 0);
                AddAnimation("STATIC", selectorMode);

            }
            SetAnimation("STATIC");
        }

        public override void Update(GameTime aGameTime)
        {
            SelectorControl.MovementDirectionType lDirection = SelectorControl.MovementDirectionType.NULL;
            SelectorControl.ButtonSelectionType lButton = SelectorControl.ButtonSelectionType.NULL;

            // The controller fills in one direction and one button for this frame, and NULL means
            // none was given.
            iController.GetMovement(aGameTime, ref lDirection, ref lButton);

            // Releasing MOVE ends a drag: the object settles back to stationary, and one pickup is
            // spent if it was moved at least once.
            if (iMoveObject != null)
            {
                if (lButton != SelectorControl.ButtonSelectionType.MOVE)
                {
                    iMoveObject.ChangeState(GridObject.GridObjectTypes.eStationaryState);
                    iMoveObject = null;

                    if (iUsedAMove)
                    {
                        iPlayer.UsePickup();
                    }
                    iUsedAMove = false;
                }
            }

            // Direction is handled before the button. On the frame MOVE is first pressed, the
            // cursor target is therefore computed with no object held, and the button then grabs
            // the object under the cursor's position from before this frame's step.
            if (lDirection != SelectorControl.MovementDirectionType.NULL)
            {
                HandleDirection(lDirection);
                iDirectionTime = aGameTime.TotalGameTime;
            }

            if (lButton != SelectorControl.ButtonSelectionType.NULL)
            {
                HandleButtonPress(lButton, lDirection);
                iButtonPressTime = aGameTime.TotalGameTime;
            }

            // The cursor jumps straight to the target coordinates rather than sliding, and a held
            // object follows it if the destination cell is still empty.
            if (iMoving)
            {
                iPosition.X = iMoveToX;
                iPosition.Y = iMoveToY;
                iMoving = false;
                if (iMoveObject != null)
                {
                    uint lCurrentGridX = 0;
                    uint lCurrentGridY = 0;
                    iLevel.CalculateGridPosition(iMoveToX, iMoveToY, ref lCurrentGridX, ref lCurrentGridY);

                    // This test matters on the frame a drag starts, because HandleDirection ran
                    // before MOVE picked the object up and so did not check the target cell for
                    // occupancy; on later frames HandleDirection has already refused occupied
                    // cells.
                    if (iLevel.GetCell(lCurrentGridX, lCurrentGridY).GridObject == null)
                    {
                        iMoveObject.Position = iPosition;
                        iMoveObject.ChangeState(GridObject.GridObjectTypes.eBeingMovedState);
                        iMoveObject.CalculateGridsOccupied();

                        iUsedAMove = true;
                    }
                    else
                    {
                        // The target cell is blocked, so the drag ends here, and a pickup is spent
                        // if the object had already moved.
                        iMoveObject.ChangeState(GridObject.GridObjectTypes.eStationaryState);
                        iMoveObject = null;
                        if (iUsedAMove)
                        {
                            iPlayer.UsePickup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every grid-based button works on the cell under the cursor's current Position, which the
        /// level converts from pixels to grid indices.
        /// </summary>
        private void HandleButtonPress(SelectorControl.ButtonSelectionType aButton, SelectorControl.MovementDirectionType aDirection)
        {
            switch (aButton)
            {
                case SelectorControl.ButtonSelectionType.SELECT:
                {
                    uint lCurrentGridX = 0;
                    uint lCurrentGridY = 0;
                    iLevel.CalculateGridPosition((uint)Position.X, (uint)Position.Y, ref lCurrentGridX, ref lCurrentGridY);
                    Level.GridCell lCell = iLevel.GetCell(lCurrentGridX, lCurrentGridY);
                    SelectGridObject(lCell.GridObject);
                    break;
                }
                case SelectorControl.ButtonSelectionType.MOVE:
                {
                    uint lCurrentGridX = 0;
                    uint lCurrentGridY = 0;
                    iLevel.CalculateGridPosition((uint)Position.X, (uint)Position.Y, ref lCurrentGridX, ref lCurrentGridY);
                    Level.GridCell lCell = iLevel.GetCell(lCurrentGridX, lCurrentGridY);
                    MoveGridObject(lCell.GridObject, lCurrentGridX, lCurrentGridY);
                    break;
                }
                case SelectorControl.ButtonSelectionType.CANCEL:
                {
                    CancelSelectedObjects();
                    break;
                }
                case SelectorControl.ButtonSelectionType.QUIT:
                {
                    // Pausing is refused once the level is complete or over, so QUIT cannot
                    // overwrite those final statuses.
                    if ((iLevel.Status != Level.LevelStatus.COMPLETE) && (iLevel.Status != Level.LevelStatus.GAME_OVER))
                    {
                        iLevel.Status = Level.LevelStatus.PAUSED;
                    }
                    break;
                }
            }            
        }

        /// <summary>
        /// Starts a drag only when the cell holds a moveable, stationary object, no drag is active
        /// and the player has a pickup left. The pickup is spent later, when the drag ends after a
        /// real move.
        /// </summary>
        private void MoveGridObject(GridObject aObject, uint aCurrGridX, uint aCurrGridY)
        {
            if ((aObject != null) && (iMoveObject == null))
            {
                if (aObject.Moveable)
                {
                    if (iPlayer.PickupsAvailable())
                    {
                        iMoveObject = null;
                        if (iLevel.GetCell(aCurrGridX, aCurrGridY).GridObject.Stationary)
                        {
                            iMoveObject = iLevel.GetCell(aCurrGridX, aCurrGridY).GridObject;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Selection takes two steps: the first SELECT marks the object's connected group, and a
        /// second SELECT on any marked object demolishes that group.
        /// </summary>
        private void SelectGridObject(GridObject aObject)
        {
            if (aObject != null)
            {
                //Check if in Demolition Mode
                if (aObject.IsSelectedForDemolition())
                {
                    // Each group member whose Selected call succeeds scores its own base score
                    // times the group size. For example, three members worth 10 each score 30
                    // apiece, 90 in all. The award sound gets only the last member's award (30
                    // here), or 0 if no member succeeded.
                    if (iSelectedObjects != null)
                    {
                        int lNumSelected = iSelectedObjects.Count;

                        uint lScoreAwarded = 0;

                        foreach (GridObject lObj in iSelectedObjects)
                        {
                            if (lObj.Selected(iPlayer))
                            {
                                lObj.ScoreAwarded = (uint)(lObj.GetScore() * lNumSelected);
                                lScoreAwarded = lObj.ScoreAwarded;
                                iPlayer.AddScore(lScoreAwarded);
                                iPlayer.AddObjectsCleared(1);
                            }
                        }

                        iPlayer.PlayPointsAwardSound(lScoreAwarded);

                        iPlayer.UseObject(aObject);

                        iSelectedObjects = null;
                    }
                    else
                    {
                        // An object marked for demolition when no group is held here is simply
                        // unmarked.
                        aObject.Cancel();
                    }
                }
                else
                {
                    // Earlier marks are cleared before a new group is looked up, so only one group
                    // is marked at a time.
                    CancelSelectedObjects();

                    if (aObject.CanSelect(iPlayer))
                    {
                        // When the level finds no valid group, the press is rejected with the
                        // invalid-move sound and the selection is cleared.
                        if (iLevel.FindAdjacentGridObjects(aObject, out iSelectedObjects))
                        {
                            foreach (GridObject lObj in iSelectedObjects)
                            {
                                lObj.Selected(iPlayer);
                            }
                        }
                        else
                        {
                            AudioPlayer.GetInstance().PlayInvalidMove();
                            CancelSelectedObjects(); ;
                        }

                    }
                }
            }
        }

        private void CancelSelectedObjects()
        {
            if (iSelectedObjects != null)
            {
                foreach (GridObject lObj in iSelectedObjects)
                {
                    lObj.Cancel();
                }
                iSelectedObjects = null;
            }
        }
        /// <summary>
        /// Steps the grid indices one cell in the given direction, where north lowers Y and east
        /// raises X. When the new cell is in bounds and, during a drag, empty, it sets the pixel
        /// target for Update.
        /// </summary>
        private void HandleDirection(SelectorControl.MovementDirectionType aDirection)
        {
            if (aDirection != SelectorControl.MovementDirectionType.NULL)
            {
                uint oldX, oldY, lCurrentGridX = 0, lCurrentGridY = 0;
                iLevel.CalculateGridPosition((uint)Position.X, (uint)Position.Y, ref lCurrentGridX, ref lCurrentGridY);

                oldX = lCurrentGridX;
                oldY = lCurrentGridY;

                switch (aDirection)
                {
                    case SelectorControl.MovementDirectionType.NORTH:
                    {
                        lCurrentGridY = lCurrentGridY - 1;
                        break;
                    }
                    case SelectorControl.MovementDirectionType.NORTH_EAST:
                    {
                        lCurrentGridY = lCurrentGridY - 1;
                        lCurrentGridX = lCurrentGridX + 1;
                        break;
                    }
                    case SelectorControl.MovementDirectionType.EAST:
                    {
                        lCurrentGridX = lCurrentGridX + 1;
                        break;
                    }
                    case SelectorControl.MovementDirectionType.SOUTH_EAST:
                    {
                        lCurrentGridX = lCurrentGridX + 1;
                        lCurrentGridY = lCurrentGridY + 1;
                        break;
                    }
                    case SelectorControl.MovementDirectionType.SOUTH:
                    {
                        lCurrentGridY = lCurrentGridY + 1;
                        break;
                    }
                    case SelectorControl.MovementDirectionType.SOUTH_WEST:
                    {
                        lCurrentGridY = lCurrentGridY + 1;
                        lCurrentGridX = lCurrentGridX - 1;
                        break;
                    }
                    case SelectorControl.MovementDirectionType.WEST:
                    {
                        lCurrentGridX = lCurrentGridX - 1;
                        break;
                    }
                    case SelectorControl.MovementDirectionType.NORTH_WEST:
                    {
                        lCurrentGridX = lCurrentGridX - 1;
                        lCurrentGridY = lCurrentGridY - 1;
                        break;
                    }
                }
                // The indices are unsigned, so stepping north or west from row or column 0 wraps
                // to uint.MaxValue and fails the upper-bound tests; this keeps the cursor on the
                // grid at the top and left edges.
                if ((lCurrentGridX >= 0) &&
                     (lCurrentGridX < iLevel.GetMaxGridX()) &&
                     (lCurrentGridY >= 0) &&
                     (lCurrentGridY < iLevel.GetMaxGridY()))
                {
                    // During a drag, an occupied target cell keeps the cursor in place, so a held
                    // object is never pushed into another.
                    if (iMoveObject != null)
                    {
                        if (iLevel.GetCell(lCurrentGridX, lCurrentGridY).GridObject != null)
                        {
                            lCurrentGridX = oldX;
                            lCurrentGridY = oldY;
                            iStationary = true;
                            return;
                        }
                    }
                    iMoveToX = iLevel.CalculateScreenCoordX(lCurrentGridX);
                    iMoveToY = iLevel.CalculateScreenCoordY(lCurrentGridY);
                    iMoving = true;

                    // Once clear, iStationary becomes true only when this step's direction differs
                    // from the previous one; nothing here sets it back to false.
                    if (!iStationary)
                    {
                        iStationary = (iCurrentDirection != aDirection);
                    }
                    iCurrentDirection = aDirection;
                }
                else
                {
                    // An out-of-range step leaves the cursor where it is and marks it stationary.
                    iStationary = true;
                }
            }
            else
            {
                iStationary = true;
            }
        }
    }
}

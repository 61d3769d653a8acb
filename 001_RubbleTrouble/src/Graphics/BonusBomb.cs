/*
 * A bomb tile that falls under gravity and, when selected, leaves the grid, gives the level an
 * explosion sprite to draw and clears nearby rocks. FindObjectsToBlowUp walks the bomb's column
 * both ways within ten cells and scans each visited row east and west. Each direction stops at the
 * first object not affected by gravity. Every Rock found is put into the removing state and scored
 * by the size of the blast. MoveObjectsNotBlownUp then sends every other gravity-affected object
 * into the shaken state, which BeingShakenState moves and then takes off the grid as a bonus
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;
using SolveLin.Time;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RubbleTrouble.Audio;
using RubbleTrouble.Levels;

namespace RubbleTrouble.Graphics
{
    internal class BonusBomb : GridObject
    {
        /// <summary>
        /// Separate sprite for the blast, on its own sheet and layer; Selected positions it and
        /// hands it to the level, because the bomb itself leaves the draw list.
        /// </summary>
        private Sprite2D iExplosionSprite;

        public BonusBomb(Level aLevel)
            : base(aLevel)
        {
            ChangeState(GridObjectTypes.eStationaryState);
        }

        protected override void DefineAnimation()
        {

            List<Rectangle> bombFrameList = new List<Rectangle>();

            Rectangle frame;
            AnimationList bombFrameImage;
            // STATIC is only added when the sprite-sheet lookup succeeds.
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet",
	             TextureLibrary.sLetterToGraphicsName["BOMB"],
                 out frame) == true)
                {
                    bombFrameList.Add(frame);
                    bombFrameImage = new AnimationList(bombFrameList, 0);
                    AddAnimation("STATIC", bombFrameImage);
            }

            iExplosionSprite = new Sprite2D(TextureLibrary.GetInstance().GetTexture("BombExplosionSheet"), Level.iBonusExplosionLayer);

            List<Rectangle> bombExplodingFrameList = new List<Rectangle>();
            Rectangle exp1;
            Rectangle exp2;
            Rectangle exp3;
            Rectangle exp4;
            Rectangle exp5;
            Rectangle exp6;
            Rectangle exp7;
            Rectangle exp8;
            Rectangle exp9;
            Rectangle exp10;
            Rectangle exp11;
            Rectangle exp12;
            Rectangle exp13;
            TextureLibrary textureLibrary = TextureLibrary.GetInstance();
            // The return values of these thirteen lookups are not checked.
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion1", out exp1);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion2", out exp2);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion3", out exp3);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion4", out exp4);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion5", out exp5);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion6", out exp6);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion7", out exp7);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion8", out exp8);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion9", out exp9);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion10", out exp10);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion11", out exp11);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion12", out exp12);
            textureLibrary.GetRectangle("BombExplosionSheet", "bombexplosion13", out exp13);
            bombExplodingFrameList.Add(exp1);
            bombExplodingFrameList.Add(exp2);
            bombExplodingFrameList.Add(exp3);
            bombExplodingFrameList.Add(exp4);
            bombExplodingFrameList.Add(exp5);
            bombExplodingFrameList.Add(exp6);
            bombExplodingFrameList.Add(exp7);
            bombExplodingFrameList.Add(exp8);
            bombExplodingFrameList.Add(exp9);
            bombExplodingFrameList.Add(exp10);
            bombExplodingFrameList.Add(exp11);
            bombExplodingFrameList.Add(exp12);
            bombExplodingFrameList.Add(exp13);
            // Thirteen frames at a 10 ms minimum each, so one pass takes at least 130 ms of
            // PlayerTime.
            AnimationList bombExplodingFrameImage = new AnimationList(bombExplodingFrameList, 10);
            iExplosionSprite.AddAnimation("EXPLOSION", bombExplodingFrameImage);
            // Selected here once, so the sprite is already set to play when the level receives it.
            iExplosionSprite.SetAnimation("EXPLOSION");
        }

        public override void PlaySelectedAnimation()
        {
            SetAnimation("STATIC");
        }

        public override void PlayStaticAnimation()
        {
            SetAnimation("STATIC");
        }

        public override void PlayFallingAnimation()
        {
            SetAnimation("STATIC");
        }

        public override void PlayRemoveFromScreenAnimation()
        {
            SetAnimation("STATIC");
        }

        public override bool IsTheSameTypeAs(GridObject aObject)
        {
            return aObject is BonusBomb;
        }

        protected override void DefineVelocityAndGravity()
        {
            // Being gravity-affected also means another bomb's scan passes over this bomb rather
            // than stopping at it, and the Rock-only filter keeps it out of the blast.
            iGravityEffect = true;
        }

        public override bool CanSelect(PlayerData aPlayer)
        {
            return true;
        }

        public override bool Selected(PlayerData aPlayer)
        {
            ChangeState(GridObjectTypes.eStaticState);

            ClearFromGrid();
            iLevel.RemoveFromDrawList(this);

            iExplosionSprite.Origin = new Vector2(150, 150);
            iExplosionSprite.Position = iPosition;
            iLevel.BonusBombExplosion = iExplosionSprite;

            List<GridObject> lListAdjacentObjects;
            // The boolean result is not used; an empty list simply clears nothing.
            FindObjectsToBlowUp(out lListAdjacentObjects);
            // Runs before the removal loop. It uses the blast list to leave those rocks alone and
            // shakes every other gravity object.
            MoveObjectsNotBlownUp(ref lListAdjacentObjects);

            int numberToClear = lListAdjacentObjects.Count;
            uint totalScore = 0;

            foreach (GridObject gridObject in lListAdjacentObjects) 
            {
                gridObject.ChangeState(GridObjectTypes.eRemovingState);
                gridObject.PlaySelectedAnimation();
                // Each rock's award is its own score times the number cleared: four rocks worth 10
                // each get 40 apiece, 160 added in all.
                gridObject.ScoreAwarded = (uint)(gridObject.GetScore() * numberToClear);
                // Holds the largest single award, not the sum; 40 in the example above.
                totalScore = Math.Max(totalScore, gridObject.ScoreAwarded);
                iLevel.Player1Data.AddScore(gridObject.ScoreAwarded);
                iLevel.Player1Data.AddObjectsCleared(1);
            }

            iLevel.Player1Data.CheckPointsAward(totalScore);
            AudioPlayer.GetInstance().PlayMassiveExplosion();

            // Returns true even when nothing was in range.
            return true;
        }

        public override void Cancel()
        {
        }

        public override bool SetMoving()
        {
            return true;
        }

        public override bool SelectionRulesOk()
        {
            return true;
        }

        public override uint GetScore()
        {
            return 0;
        }

        public override void PlayLandedSoundFX()
        {
        }

        public override string GetScoreAwarded()
        {
            // Fixed text, independent of the score actually added.
            return "+10";
        }

        private bool FindObjectsToBlowUp(out List<GridObject> aAdjacentObjects)
        {
            uint x = 0;
            uint y = 0;

            aAdjacentObjects = new List<GridObject>();
            // Converts the bomb's pixel position to grid cell indices.
            iLevel.CalculateGridPosition((uint)iPosition.X,(uint)iPosition.Y,ref x,ref y);

            // The range is ten cells each way, clamped to the grid. The loops treat the upper
            // bounds as exclusive and the lower ones as inclusive. A bomb at x=3 on a grid whose
            // GetMaxGridX is 15 gives minX 0 and maxX 13.
            int minY = Math.Max((int)y - 10, 0);
            int maxY = Math.Min((int)iLevel.GetMaxGridY(), (int)y + 10);
            int minX = Math.Max((int)x - 10, 0);
            int maxX = Math.Min((int)x + 10, (int)iLevel.GetMaxGridX());

            // Find all gravity affected blocks to the left,right, up and down from Bomb

            GridObject gridObject = null;

            // Walks rows of increasing index from the bomb's row; empty cells do not stop the
            // walk, only a non-gravity object does, and its row is then not scanned sideways.
            for (uint i = y; i < maxY; i++)
            {
                gridObject = iLevel.GetCell(x, i).GridObject;
                if (gridObject != null)
                {
                    if (gridObject.GravityEffect == false)
                    {
                        break; // Fixed object cannot blow objects above it - remember it could be bomb
                    }
                }
                // The helper ignores null and non-Rock objects, so jewels and other bonus tiles
                // neither stop the scan nor join the blast.
                AddGridObjectToList(ref gridObject, ref aAdjacentObjects); 

                /// East of bomb
                CheckEast(x, i, (uint)maxX, ref aAdjacentObjects);
                /// West of bomb
                CheckWest(x, i, (uint)minX, ref aAdjacentObjects);


            } // for (uint i = y; i < maxY; i++) 

            // Row y is visited again here; the helper's duplicate check keeps its rocks from being
            // counted twice.
            for (int i = (int)y; i >= minY; i--)
            {
                gridObject = iLevel.GetCell(x, (uint)i).GridObject;
                if (gridObject != null)
                {
                    if (gridObject.GravityEffect == false)
                    {
                        break; // Fixed object cannot blow objects above it - remember it could be bomb
                    }
                }
                AddGridObjectToList(ref gridObject, ref aAdjacentObjects); 

                /// East of bomb
                CheckEast(x, (uint)i, (uint)maxX, ref aAdjacentObjects);
                /// West of bomb
                CheckWest(x, (uint)i, (uint)minX, ref aAdjacentObjects);


            } // for (int i = (int)y; i >= minY; i--) 

            return aAdjacentObjects.Count() > 0;
        }

        private void MoveObjectsNotBlownUp(ref List<GridObject> aBlownUpList)
        {
            /// Loop around the level finding all the unbombed objects and move them to the base of the level
            for (uint y = 0; y < iLevel.GetMaxGridY(); y++)
            {
                // Full-grid scan on each bomb; Contains on the list makes the cost the number of
                // cells times the blast size.
                for (uint x = 0; x < iLevel.GetMaxGridX(); x++)
                {
                    GridObject gridObject = iLevel.GetCell(x, y).GridObject;
                    if (gridObject != null)
                    {
                        if (gridObject.GravityEffect == true)
                        {
                            // Rocks outside the blast and any other gravity tile, such as jewels,
                            // are handled here.
                            if (aBlownUpList.Contains(gridObject) == false)
                            {
                                gridObject.Stationary = true;
                                // Targets y 0 at the object's current pixel x, with a fixed start
                                // speed of 80 and no acceleration; BeingShakenState passes these
                                // fields to MoveTo.
                                gridObject.MoveToY = 0;
                                gridObject.MoveToX = (uint)gridObject.Position.X;
                                gridObject.StartVelocity = 80;
                                gridObject.Acceleration = 0f;
                                gridObject.ChangeState(GridObjectTypes.eShakenState);
                            }
                        }

                    }
                }
            }

        }

        private void CheckEast(uint aX, uint aY, uint aLoopTerminator, ref List<GridObject> aList)
        {
            // Starts at the column itself, so the column cell is checked here as well as by the
            // vertical walk; the terminator column is not scanned.
            for (uint i = aX; i < aLoopTerminator; i++)
            {
                GridObject gridObject = iLevel.GetCell(i, aY).GridObject;
                if (gridObject != null)
                {
                    if (gridObject.GravityEffect == false)
                    {
                        return; // Fixed object cannot blow anything sideways 
                    }
                }
                AddGridObjectToList(ref gridObject, ref aList); 
            }
        }

        private void CheckWest(uint aX, uint aY, uint aLoopTerminator, ref List<GridObject> aList)
        {
            // Uses a signed index so the loop can reach column 0 and end at -1; an unsigned
            // counter would never drop below 0.
            for (int i = (int)aX; i >= (int)aLoopTerminator; i--)
            {
                GridObject gridObject = iLevel.GetCell((uint)i, aY).GridObject;
                if (gridObject != null)
                {
                    if (gridObject.GravityEffect == false)
                    {
                        return; // Fixed object cannot blow anything sideways 
                    }
                }
                AddGridObjectToList(ref gridObject, ref aList); 
            }
        }

        private void AddGridObjectToList(ref GridObject aObj, ref List<GridObject> aList)
        {
            if (aObj != null)
            {
                // Only rocks are blown up, and the Contains check keeps each rock in the list only
                // once.
                if (aObj is Rock)
                {
                    if (aList.Contains(aObj) == false)
                    {
                        aList.Add(aObj);
                    }
                } // if (aObj is Rock) 
            } // if (aObj != null) 

        }
    }
}

/*
 * A bonus tile that, when selected, picks one random Rock or Jewel among the gravity-affected
 * objects on the grid and removes every listed object of the same type. Selected counts the
 * matches first, so that each removed object can be scored by that count, then puts them into the
 * removing state. The chosen object is kept in iSelectedObject, which PlaySelectedAnimation reads
 * to play a shrinking spin for a jewel or an explosion for a rock.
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
    internal class MysteryBonus : GridObject
    {
        /// <summary>
        /// Null until a selection finds candidates; PlaySelectedAnimation does nothing while it is
        /// null or holds neither a Jewel nor a Rock.
        /// </summary>
        public GridObject iSelectedObject;

        public MysteryBonus(Level aLevel)
            : base(aLevel)
        {
            ChangeState(GridObjectTypes.eStationaryState);
            iSelectedObject = null;
        }

        protected override void DefineAnimation()
        {

            List<Rectangle> mysteryFrameList = new List<Rectangle>();

            Rectangle frame;
            AnimationList mysteryFrameImage;
            if (TextureLibrary.GetInstance().GetRectangle("SpriteSheet",
	             TextureLibrary.sLetterToGraphicsName["MYSTERY"],
                 out frame) == true)
                {
                    mysteryFrameList.Add(frame);
                    mysteryFrameImage = new AnimationList(mysteryFrameList, 0);
                    AddAnimation("STATIC", mysteryFrameImage);
            }

            List<Rectangle> shakeFrameList = new List<Rectangle>();
            // Fifteen copies of one frame; all the visible change comes from SetScaleRotation
            // below.
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            shakeFrameList.Add(frame);
            // With a 1 ms delay, the frame advances on any call made at least 1 ms after the last
            // change.
            AnimationList shakeFrameImage = new AnimationList(shakeFrameList, 1);
            // Frame n is drawn at scale 1 - 0.05n and rotation 0.05n, so the last frame, 14, is
            // drawn at scale 0.3 and rotation 0.7.
            shakeFrameImage.SetScaleRotation(-0.05f, 0.05f);
            AddAnimation("JEWEL", shakeFrameImage);

            List<Rectangle> dynamiteExplodingFrameList = new List<Rectangle>();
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
            Rectangle exp14;
            Rectangle exp15;
            Rectangle exp16;
            Rectangle exp17;
            TextureLibrary textureLibrary = TextureLibrary.GetInstance();
            // Frames 1 to 9 and then back down to 1, seventeen in all, so the blast grows and then
            // shrinks.
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame1", out exp1);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame2", out exp2);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame3", out exp3);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame4", out exp4);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame5", out exp5);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame6", out exp6);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame7", out exp7);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame8", out exp8);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame9", out exp9);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame8", out exp10);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame7", out exp11);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame6", out exp12);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame5", out exp13);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame4", out exp14);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame3", out exp15);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame2", out exp16);
            textureLibrary.GetRectangle("SpriteSheet", "explosion-frame1", out exp17);
            dynamiteExplodingFrameList.Add(exp1);
            dynamiteExplodingFrameList.Add(exp2);
            dynamiteExplodingFrameList.Add(exp3);
            dynamiteExplodingFrameList.Add(exp4);
            dynamiteExplodingFrameList.Add(exp5);
            dynamiteExplodingFrameList.Add(exp6);
            dynamiteExplodingFrameList.Add(exp7);
            dynamiteExplodingFrameList.Add(exp8);
            dynamiteExplodingFrameList.Add(exp9);
            dynamiteExplodingFrameList.Add(exp10);
            dynamiteExplodingFrameList.Add(exp11);
            dynamiteExplodingFrameList.Add(exp12);
            dynamiteExplodingFrameList.Add(exp13);
            dynamiteExplodingFrameList.Add(exp14);
            dynamiteExplodingFrameList.Add(exp15);
            dynamiteExplodingFrameList.Add(exp16);
            dynamiteExplodingFrameList.Add(exp17);
            AnimationList dynamiteExplodingFrameImage = new AnimationList(dynamiteExplodingFrameList, 1);
            AddAnimation("EXPLOSION", dynamiteExplodingFrameImage);
        }

        public override void PlaySelectedAnimation()
        {
            if (iSelectedObject != null)
            {
                if (iSelectedObject is Jewel)
                {
                    SetAnimation("JEWEL");
                }
                else if (iSelectedObject is Rock)
                {
                    SetAnimation("EXPLOSION");            
                }
                // objects in the list could only be jewels/rocks
            }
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
            return aObject is MysteryBonus;
        }

        protected override void DefineVelocityAndGravity()
        {
            iGravityEffect = true;
        }

        public override bool CanSelect(PlayerData aPlayer)
        {
            return true;
        }

        public override bool Selected(PlayerData aPlayer)
        {
            ChangeState(GridObjectTypes.eStaticState);

            // A new Random is created on each selection.
            Random random = new Random();
            List<GridObject> lObjectsOnMap;
            // When no rock or jewel is found, the bonus stays in eStaticState, awards nothing and
            // plays no sound, yet Selected still returns true.
            if (FindObjectsToPick(out lObjectsOnMap) == true)
            {
                // Any index from 0 to Count - 1, so each candidate is equally likely.
                int index = random.Next(lObjectsOnMap.Count);
                iSelectedObject = lObjectsOnMap[index]; 

                int numberToClear = 0;
                uint totalScore = 0;

                // Counting runs before any state change, so the multiplier is known before the
                // first object is scored.
                foreach (GridObject gridObject in lObjectsOnMap)
                {
                    // Matching uses each candidate's own IsTheSameTypeAs and searches only the
                    // candidate list, not the whole grid.
                    if (gridObject.IsTheSameTypeAs(iSelectedObject) == true)
                    {
                        ++numberToClear;
                    }
                }

                foreach (GridObject gridObject in lObjectsOnMap)
                {
                    if (gridObject.IsTheSameTypeAs(iSelectedObject) == true)
                    {
                        gridObject.ChangeState(GridObjectTypes.eRemovingState);
                        gridObject.PlaySelectedAnimation();
                        // With six matches, an object whose GetScore is 5 is awarded 30.
                        gridObject.ScoreAwarded = (uint)(gridObject.GetScore() * numberToClear);
                        // Keeps the largest single award, not the sum, for CheckPointsAward.
                        totalScore = Math.Max(totalScore, gridObject.ScoreAwarded);
                        iLevel.Player1Data.AddScore(gridObject.ScoreAwarded);
                        iLevel.Player1Data.AddObjectsCleared(1);
                    }
                }

                // The bonus enters the removing state itself before PlaySelectedAnimation, which
                // now finds iSelectedObject set.
                ChangeState(GridObjectTypes.eRemovingState);
                PlaySelectedAnimation();
                AudioPlayer.GetInstance().PlayMysterySound();
                iLevel.Player1Data.CheckPointsAward(totalScore);
            }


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
            return "";
        }

        private bool FindObjectsToPick(out List<GridObject> aObjectsOnMap)
        {
            uint MinGridX = 0;
            uint MinGridY = 0;

            // Find all gravity affected rocks and jewels on the level

            aObjectsOnMap = new List<GridObject>();
            GridObject gridObject = null;

            // Scans every cell row by row; MinGridX and MinGridY are 0 here.
            for (uint y = MinGridY; y < iLevel.GetMaxGridY(); y++)
            {
                for (uint x = MinGridX; x < iLevel.GetMaxGridX(); x++)
                {

                    gridObject = iLevel.GetCell(x, y).GridObject;
                    if (gridObject != null)
                    {
                        // Only gravity effect rocks and jewels
                        if (gridObject.GravityEffect == true)
                        {
                            // Non-gravity objects were skipped above; the helper narrows the rest
                            // to Rock and Jewel.
                            AddGridObjectToList(ref gridObject, ref aObjectsOnMap);
                        }
                    }
                }
            }

            return aObjectsOnMap.Count() > 0;
        }

        private void AddGridObjectToList(ref GridObject aObj, ref List<GridObject> aList)
        {
            if (aObj != null)
            {
                if (aObj is Rock || aObj is Jewel)
                {
                    // An object already listed is not added again, so it cannot be counted or
                    // scored twice.
                    if (aList.Contains(aObj) == false)
                    {
                        aList.Add(aObj);
                    }
                }// if ((aObj is Rock) || (aObj is Jewel)) 
            } // if (aObj != null) 
        }
    }
}

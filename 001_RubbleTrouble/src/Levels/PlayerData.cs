/*
 * Tracks one player's score, bag and dynamite stock, bonus progress and cleared-object tally, and
 * draws them as a heads-up display. SetStartLevelData copies the live values into the
 * start-of-level fields and, outside trial mode with a connected storage device, writes them to
 * pdc.dat. RestartLevel reads that file back when present, otherwise reuses the in-memory
 * snapshot, and raises iRestarted so the next SetBagsDynamitePickups skips its top-up. ResetData
 * zeroes the values and deletes the file. AddScore sets a step that Update uses to roll the
 * displayed score toward the real one, and Initialise must run before Draw.
 */
namespace RubbleTrouble.Levels
{
    using System;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using SolveLin.Services;
    using SolveLin.Graphics;
    using RubbleTrouble.Graphics;
    using RubbleTrouble.Audio;
    using RubbleTrouble.Controls;
    using System.IO;
    using Microsoft.Xna.Framework.Storage;

    public class PlayerData
    {
        #region Constants

        /// <summary>
        /// Name of the continue file inside the storage container: SetStartLevelData writes it,
        /// RestartLevel reads it and ResetData deletes it.
        /// </summary>
        private const string iPlayerContinueDataFile = "pdc.dat";

        /// <summary>
        /// Every 7000 points of accumulated per-object score earns one bonus in CheckPointsAward.
        /// An object worth at least 800 adds one bonus-bomb count, and eight counts make
        /// BonusBombDeserved true.
        /// </summary>
        private const uint cBonusScore = 7000;
        private const uint cBonusBombScore = 800;

        private const uint cBonusBombAward = 8;

        #endregion

        #region Fields

        private uint iScore;

        /// <summary>
        /// Per-object score not yet turned into bonuses. CheckPointsAward leaves it below 7000
        /// after every call.
        /// </summary>
        private uint iBonusScoreTotal;

        /// <summary>
        /// The score shown on screen. Each Update call moves it toward iScore by
        /// iDisplayScoreSteps, so large gains roll up instead of jumping.
        /// </summary>
        private uint iDisplayScore;
        private uint iDisplayScoreSteps;

        private uint iNumberOfObjectsCleared;
        private uint iNumberOfObjectsToClear;

        private uint iCurrentLevel;

        // Reset data
        private uint iScoreAtStartOfLevel;
        /// <summary>
        /// SetStartLevelData captures these and they are stored in the continue file. RestartLevel
        /// copies them back into the live fields.
        /// </summary>
        private uint iBonusScoreAtStartOfLevel;
        private uint iBagsAtStartOfLevel;
        private uint iDynamiteAtStartOfLevel;
        private uint iPickupsAtStartOfLevel;
        private int iPointsToBonusBombAtStartOfLevel;

        private uint iBags;
        private uint iDynamite;
        private uint iPickups;
        private int iPointsToBonusBomb;
        private uint iBonuses;

        private GameServicesObjects iGSO;
        private Vector2 iFontCoords,
                        iBagCoords,
                        iDynamiteCoords,
                        iPickupNumberCoords,
                        iBagNumberCoords,
                        iDynNumberCoords,
                        iScoreCoords,
                        iRemainingObjectsCoords;
        private Rectangle iBagRectangle;
        private Rectangle iDynamiteRectangle;

        private SpriteFont iFont;
        private Vector2 iPosition;
        private bool iClockTicking;
        private SelectorControl iControl;

        /// <summary>
        /// RestartLevel sets this and the next SetBagsDynamitePickups clears it. While it is set,
        /// that call skips adding the level's bags and dynamite, so a restart does not grant them
        /// twice.
        /// </summary>
        private bool iRestarted;

        #endregion

        #region Properties

        public bool BonusDeserved { get { return iBonuses != 0; } }
        /// <summary>
        /// The comparison is &gt;=, so counts beyond eight keep this true until UseBonusBombPoints
        /// clears them.
        /// </summary>
        public bool BonusBombDeserved { get { return iPointsToBonusBomb >= cBonusBombAward; } }
        
        public SpriteFont Font { get { return iFont; } set { iFont = value; } }
        public SelectorControl Control { get { return iControl; } set { iControl = value; } }
        public bool ClockTicking { get { return iClockTicking; } set { iClockTicking = value; } }

        public uint Bags { get { return iBags; } set { iBags = value; } }
        public uint Dynamite { get { return iDynamite; } set { iDynamite = value; } }
        public uint Pickups { get { return iPickups; } }
        public uint NumberOfObjectsToClear { set { iNumberOfObjectsToClear = value; } }
        /// <summary>
        /// Never less than 1: it reads 1 before any SetStartLevelData call, while iCurrentLevel is
        /// still 0.
        /// </summary>
        public uint CurrentLevel { get { return Math.Max(1, iCurrentLevel); } }
        public uint Score { get { return iScore; } set { iScore = value; } }
        #endregion

        #region Constructor

        public PlayerData()
        {
            iScore = 0;
            iBonusScoreTotal = 0;
            iDisplayScore = 0;
            iBags = 0;
            iDynamite = 0;
            iPickups = 0;
            iBonuses = 0;
            iPointsToBonusBomb = 0;
            iNumberOfObjectsCleared = 0;

            iGSO = GameServicesObjects.GetInstance();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Spends one bonus and plays the large-score tune. With no bonuses left it does nothing.
        /// </summary>
        public void UseBonus()
        {
            if (iBonuses > 0)
            {
                --iBonuses;
                AudioPlayer.GetInstance().PlayLargeScoreTune();
            }
        }

        /// <summary>
        /// Resets the count to zero rather than subtracting eight, so ten counts, for example,
        /// leave none over.
        /// </summary>
        public void UseBonusBombPoints()
        {
            if (BonusBombDeserved)
            {
                iPointsToBonusBomb = 0;
                AudioPlayer.GetInstance().PlayLargeScoreTune();
            }
        }

        /// <summary>
        /// Must run before Draw. It supplies the font, the control, and the bag and dynamite icon
        /// rectangles. It places the display at the top-left through SetPosition(Vector2.Zero)
        /// until a later SetPosition call moves it.
        /// </summary>
        public void Initialise(SpriteFont aFont, SelectorControl aControl)
        {
            iControl = aControl;
            TextureLibrary.GetInstance()
                .GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["DYN"], out iDynamiteRectangle);
            TextureLibrary.GetInstance()
                .GetRectangle("SpriteSheet", TextureLibrary.sLetterToGraphicsName["BAG"], out iBagRectangle);
            SetPosition(Vector2.Zero);

            iFont = aFont;
        }

        /// <summary>
        /// Every element is an offset from aPosition: the score at +80 x, the remaining count at
        /// +20 y, the bag row at +50 y and the dynamite row at +85 y, with each count 32 pixels
        /// right of its icon. For example, aPosition (100,10) puts the score at (180,10).
        /// </summary>
        public void SetPosition(Vector2 aPosition)
        {
            iPosition = aPosition;
            iFontCoords = iPosition;
            iScoreCoords = new Vector2(iPosition.X + 80, iPosition.Y);
            iRemainingObjectsCoords = new Vector2(iPosition.X, iPosition.Y + 20);

            iBagCoords = new Vector2(iPosition.X, iPosition.Y + 50);
            iBagNumberCoords = new Vector2(iPosition.X + 32, iPosition.Y + 50);

            iDynamiteCoords = new Vector2(iPosition.X, iPosition.Y + 85);
            iDynNumberCoords = new Vector2(iPosition.X + 32, iPosition.Y + 85);
        }

        /// <summary>
        /// Adds the level's bags and dynamite to what the player already holds, so stock carries
        /// over between levels, and zeroes the cleared count. Right after RestartLevel it does
        /// neither, because the restored snapshot already holds the counts, and then it clears the
        /// flag.
        /// </summary>
        public void SetBagsDynamitePickups(uint aBags, uint aDynamite, uint aPickups)
        {
            if (!iRestarted)
            {
                iBags += aBags;
                iDynamite += aDynamite;
                iNumberOfObjectsCleared = 0;
            }
            iRestarted = false;
        }

        /// <summary>
        /// Pads the displayed score to ten digits, the width of the largest uint. For example, 1234
        /// becomes 0000001234.
        /// </summary>
        public string GetScoreString()
        {
            string lScoreString = iDisplayScore.ToString();
            lScoreString = lScoreString.PadLeft(10, '0');
            return lScoreString;
        }

        /// <summary>
        /// As a side effect, plays the not-available sound when the player has no bags.
        /// </summary>
        public bool BagAvailable()
        {
            bool lAvail = iBags != 0;
            if (!lAvail)
            {
                AudioPlayer.GetInstance().PlayBagsNotAvailableSound();
            }
            return lAvail;
        }

        public bool DynamiteAvailable()
        {
            bool lAvail = iDynamite != 0;
            if (!lAvail)
            {
                AudioPlayer.GetInstance().PlayDynamiteNotAvailableSound();
            }
            return lAvail;
        }

        public bool PickupsAvailable()
        {
            return true;
        }

        /// <summary>
        /// Call only after BagAvailable (or DynamiteAvailable for UseDynamite) returns true,
        /// because at zero the uint decrement would underflow.
        /// </summary>
        public void UseBag()
        {
            --iBags;
        }

        public void UseDynamite()
        {
            --iDynamite;
        }

        public void UsePickup()
        {
        }

        /// <summary>
        /// A Rock costs one dynamite stick and a Jewel costs one bag; any other object costs
        /// nothing. Availability is not checked here.
        /// </summary>
        public void UseObject(GridObject aObj)
        {
            if (aObj is Rock)
            {
                UseDynamite();
            }
            else if (aObj is Jewel)
            {
                UseBag();
            }
        }

        /// <summary>
        /// The clamp at iScore ends the roll-up and zeroes the step, so the displayed score never
        /// passes the real score.
        /// </summary>
        public void Update()
        {
            iDisplayScore += iDisplayScoreSteps;
            if (iDisplayScore >= iScore)
            {
                iDisplayScore = iScore;
                iDisplayScoreSteps = 0;
            }
        }

        public void AddScore(uint aScore)
        {
            iScore += aScore;
            // The step is one tenth of the gap still to show, and at least 1, so the display
            // catches up in about ten Update calls. Adding 500 from 0 gives a step of 50.
            iDisplayScoreSteps = Math.Max(1u, (iScore - iDisplayScore) / 10);
        }

        public void AddObjectsCleared(uint aNumOfObjects)
        {
            iNumberOfObjectsCleared += aNumOfObjects;
        }

        /// <summary>
        /// When more objects are cleared than required, the uint difference wraps and the cast to
        /// int turns it negative, so Math.Max returns 0. With 160 to clear and 165 cleared, the
        /// result is 0.
        /// </summary>
        public uint GetRemainingObjects()
        {
            return (uint)Math.Max(0, (int)(iNumberOfObjectsToClear - iNumberOfObjectsCleared));
        }

        public void Draw(GameTime aGameTime)
        {
            SpriteBatch lSpriteBatch = iGSO.SpriteBatch;
            string lBagNumString = " x " + Bags;
            string lDynNumString = " x " + Dynamite;
            string lRemainingObjects = "To Clear: " + GetRemainingObjects();

            lSpriteBatch.DrawString(iFont, "Player 1:", iFontCoords, Color.White);
            lSpriteBatch.Draw(TextureLibrary.GetInstance().GetTexture("SpriteSheet"),
                              iBagCoords,
                              iBagRectangle,
                              Color.White,
                              0,
                              Vector2.Zero,
                              1,
                              SpriteEffects.None,
                              Level.iPlayerDataLayer);
            lSpriteBatch.Draw(TextureLibrary.GetInstance().GetTexture("SpriteSheet"),
                              iDynamiteCoords,
                              iDynamiteRectangle,
                              Color.White,
                              0,
                              Vector2.Zero,
                              1,
                              SpriteEffects.None,
                              Level.iPlayerDataLayer);
            lSpriteBatch.DrawString(iFont, lBagNumString, iBagNumberCoords, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, Level.iPlayerDataLayer);
            lSpriteBatch.DrawString(iFont, lDynNumString, iDynNumberCoords, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, Level.iPlayerDataLayer);
            lSpriteBatch.DrawString(iFont, GetScoreString(), iScoreCoords, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, Level.iPlayerDataLayer);
            lSpriteBatch.DrawString(iFont, lRemainingObjects, iRemainingObjectsCoords, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, Level.iPlayerDataLayer);
        }

        /// <summary>
        /// Feeds one object's score into both bonus counters. A running total of 6500 plus 1200
        /// gives 7700, which awards one bonus and leaves 700; a total of 15000 awards two and
        /// leaves 1000.
        /// </summary>
        public void CheckPointsAward(uint aScorePerObject)
        {
            uint lNumBonusesAwarded = 0;
            iBonusScoreTotal += aScorePerObject;
            if (iBonusScoreTotal >= cBonusScore)
            {
                lNumBonusesAwarded = iBonusScoreTotal / cBonusScore;
                iBonuses += lNumBonusesAwarded;
                iBonusScoreTotal -= lNumBonusesAwarded * cBonusScore;
            }

            if (aScorePerObject >= cBonusBombScore)
            {
                ++iPointsToBonusBomb;
            }
        }

        /// <summary>
        /// Plays no sound itself; it only forwards to CheckPointsAward.
        /// </summary>
        public void PlayPointsAwardSound(uint aScorePerObject)
        {
            CheckPointsAward(aScorePerObject);
        }

        /// <summary>
        /// Snapshots the live values for a later RestartLevel. They are persisted only outside
        /// trial mode when the storage device exists and is connected; otherwise the snapshot lives
        /// only in memory.
        /// </summary>
        public void SetStartLevelData(uint aLevel)
        {
            iCurrentLevel = aLevel;
            iScoreAtStartOfLevel = iScore;
            iBonusScoreAtStartOfLevel = iBonusScoreTotal;
            iBagsAtStartOfLevel = iBags;
            iDynamiteAtStartOfLevel = iDynamite;
            iPointsToBonusBombAtStartOfLevel = iPointsToBonusBomb;

            if (!iGSO.TrialMode)
            {
                string lFileName = null;
                Game1 lMyGame1 = ((Game1)iGSO.Game);
                StorageContainer lContainer = null;
                if (lMyGame1.StoreDevice != null)
                {
                    if (lMyGame1.StoreDevice.IsConnected)
                    {
                        lContainer = lMyGame1.StoreDevice.OpenContainer(Game1.iContainer);
                        lFileName = Path.Combine(lContainer.Path, iPlayerContinueDataFile);

                    }
                }

                if (lFileName != null)
                {
                    // File.Create replaces any earlier file. Eight 4-byte values follow in a fixed
                    // order that RestartLevel reads back by position.
                    FileStream lFileData = File.Create(lFileName);
                    BinaryWriter lBinaryWriter = new BinaryWriter(lFileData);
                    lBinaryWriter.Write(iCurrentLevel);
                    lBinaryWriter.Write(iScoreAtStartOfLevel);
                    lBinaryWriter.Write(iBagsAtStartOfLevel);
                    lBinaryWriter.Write(iDynamiteAtStartOfLevel);
                    lBinaryWriter.Write(iPickupsAtStartOfLevel);
                    lBinaryWriter.Write(iPointsToBonusBombAtStartOfLevel);
                    // The seventh and eighth values are equal here, because
                    // iBonusScoreAtStartOfLevel was copied from iBonusScoreTotal above.
                    // RestartLevel reads the seventh into the bonus-score snapshot and leaves the
                    // eighth unread.
                    lBinaryWriter.Write(iBonusScoreTotal);
                    lBinaryWriter.Write(iBonusScoreAtStartOfLevel);
                    lBinaryWriter.Close();
                    lFileData.Close();
                }
                if (lContainer != null)
                {
                    lContainer.Dispose();
                }
            }
        }

        public void AddBonuses(uint aBonus)
        {
            iBonuses += aBonus;
        }

        /// <summary>
        /// Starts over from nothing. Score, stock, bonus and snapshot values go to zero and the
        /// continue file is deleted, so a later RestartLevel finds no file, returns false and
        /// restores zeros.
        /// </summary>
        public void ResetData()
        {
            iScore = iScoreAtStartOfLevel = 0;
            iDisplayScore = iScoreAtStartOfLevel = 0;
            iBags = iBagsAtStartOfLevel = 0;
            iDynamite = iDynamiteAtStartOfLevel = 0;
            iPickups = iPickupsAtStartOfLevel = 0;
            iPointsToBonusBomb = iPointsToBonusBombAtStartOfLevel = 0;
            iBonusScoreAtStartOfLevel = iBonusScoreTotal = 0;
            iBonuses = 0;
            iNumberOfObjectsCleared = 0;
            iRestarted = false;

            if (!iGSO.TrialMode)
            {
                string lFileName = null;
                Game1 lMyGame1 = ((Game1)iGSO.Game);
                StorageContainer lContainer = null;
                if (lMyGame1.StoreDevice != null)
                {
                    if (lMyGame1.StoreDevice.IsConnected)
                    {
                        lContainer = lMyGame1.StoreDevice.OpenContainer(Game1.iContainer);
                        lFileName = Path.Combine(lContainer.Path, iPlayerContinueDataFile);
                    }
                }

                if (lFileName != null)
                {
                    if (File.Exists(lFileName))
                    {
                        File.Delete(lFileName);
                    }
                }
                if (lContainer != null)
                {
                    lContainer.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only when the continue file was found and read in full. In either case it
        /// then copies the snapshot, from the file or from the last SetStartLevelData, back into
        /// the live values, clears bonuses and the cleared count, and sets iRestarted.
        /// </summary>
        public bool RestartLevel()
        {
            bool lLoaded = false;
            if (!iGSO.TrialMode)
            {
                string lFileName = null;
                Game1 lMyGame1 = ((Game1)iGSO.Game);
                StorageContainer lContainer = null;
                if (lMyGame1.StoreDevice != null)
                {
                    if (lMyGame1.StoreDevice.IsConnected)
                    {
                        lContainer = lMyGame1.StoreDevice.OpenContainer(Game1.iContainer);
                        lFileName = Path.Combine(lContainer.Path, iPlayerContinueDataFile);

                    }
                }

                if (lFileName != null && File.Exists(lFileName))
                {

                    FileStream lFileData = File.OpenRead(lFileName);
                    BinaryReader lBinaryReader = new BinaryReader(lFileData);
                    try
                    {
                        // The flag is set before reading, so a complete read returns true. A short
                        // or damaged file throws and the catch turns the flag false, but any
                        // fields read before the failure keep their new values.
                        lLoaded = true;
                        iCurrentLevel = lBinaryReader.ReadUInt32();
                        iScoreAtStartOfLevel = lBinaryReader.ReadUInt32();
                        iBagsAtStartOfLevel = lBinaryReader.ReadUInt32();
                        iDynamiteAtStartOfLevel = lBinaryReader.ReadUInt32();
                        iPickupsAtStartOfLevel = lBinaryReader.ReadUInt32();
                        iPointsToBonusBombAtStartOfLevel = lBinaryReader.ReadInt32();
                        iBonusScoreAtStartOfLevel = lBinaryReader.ReadUInt32();
                    }
                    catch
                    {
                        lLoaded = false;
                    }
                    finally
                    {
                        lBinaryReader.Close();
                        lFileData.Close();
                    }
                }
                if (lContainer != null)
                {
                    lContainer.Dispose();
                }
            }

            iRestarted = true;
            iScore = iScoreAtStartOfLevel;
            iDisplayScore = iScoreAtStartOfLevel;
            iBags = iBagsAtStartOfLevel;
            iDynamite = iDynamiteAtStartOfLevel;
            iPickups = iPickupsAtStartOfLevel;
            iPointsToBonusBomb = iPointsToBonusBombAtStartOfLevel;
            iBonusScoreTotal = iBonusScoreAtStartOfLevel;
            iBonuses = 0;
            iNumberOfObjectsCleared = 0;
            return lLoaded;
        }
        #endregion
    }
}

/*
 * Level is an abstract drawable game component that turns a subclass's text grid into a 2D array
 * of cells holding grid objects, converts between grid indices and screen pixels, and runs each
 * frame of play. Update spawns falling objects at cells marked "X", along with bonus items the
 * player has earned; it then advances the countdown, drives the selector and player data, updates
 * every object and applies queued removals. The gravity helpers read the same cell array that
 * objects write back into through AddToLevelCells and GetCell. Draw bakes the static background
 * into a texture on first use and then draws that texture, the moving objects, the timer and the
 * selector each frame. ResetLevel, which the constructor calls, must run before anything reads the
 * grid; the DEMO style skips textures, the scoreboard and the selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Services;
using RubbleTrouble.Graphics;
using RubbleTrouble.Graphics.Strings;
using RubbleTrouble.Controls;
using Time = SolveLin.Time;

namespace RubbleTrouble.Levels
{
    /// <summary>
    /// Base level class.
    /// </summary>
    public abstract class Level : DrawableGameComponent
    {
        #region Layers
        /// <summary>
        /// Sprite depths for batches begun with SpriteSortMode.BackToFront: higher values are drawn
        /// first and so sit further back. The border at 1.0 is behind everything and font text at
        /// 0.0 is on top.
        /// </summary>
        public const float iBorderLayer = 1.000f;
        public const float iBackgroundLayer = 0.990f;
        public const float iScoreBoardLayer = 0.950f;
        public const float iPlayerDataLayer = 0.900f;
        public const float iGridObjectLayer = 0.750f;
        public const float iOverlayLayer = 0.500f;
        public const float iSparkleLayer = 0.400f;
        public const float iTitleScreenBackgroundLayer = 0.350f;
        public const float iHighScoreFontLayer = 0.300f;
        public const float iSelectorLayer = 0.250f;
        public const float iBonusExplosionLayer = 0.200f;
        public const float iFontLayer = 0.000f;
        #endregion

        #region Consts
        private const uint PIXELS = 10;
        private const float METRES = 1.0f;
        /// <summary>
        /// The uint is promoted to float, so this is 1.0f / 10 = 0.1f rather than an integer
        /// division giving zero.
        /// </summary>
        public const float METRES_PER_PIXEL = METRES / PIXELS;
        /// <summary>
        /// FindAdjacentGridObjects needs a rock or jewel group larger than this, so at least two
        /// touching objects, before it reports the group as removable.
        /// </summary>
        public const int MIN_OBJECT_REMOVAL = 1;
        #endregion
        
        #region DataTypes
        /// <summary>
        /// Settings that a subclass returns from DefineLevelData; the grid size fields iGx and iGy
        /// are computed from the grid strings, not passed in.
        /// </summary>
        protected struct LevelType
        {
            public string iLevelName;
            public string iBackgroundImage;
            /// <summary>
            /// One string per row, one character per cell: "X" marks a spawn point, "1" the start
            /// position, and any other character goes to GraphicsFactory.
            /// </summary>
            public string[] iLevelGrid;
            public uint iGx, iGy;
            public uint iMillisecondDelay;
            public uint iSecondsAvailableForLevel;
            public uint iNumberOfRocks;
            public uint iNumberToClear;
            public LevelStyleType iLevelType;
            public string iRandomObjects;
            public uint iNumberOfBags;
            public uint iNumberOfDynamiteSticks;
            public uint iNumberOfPickups;
            public LevelObjectiveType iObjective;

            public LevelType(string aLevelName, string aBackgroundImageName, LevelStyleType aType, LevelObjectiveType aObjective, 
                             uint aSecondsForLevel, uint aNumberOfRocks, uint aNumberToClear, uint aMillisecondDelay, 
                             string aRandomObjects, uint aNumberOfDynamiteSticks, uint aNumberOfBags, uint aNumberOfPickups, string[] aLevelGrid)
            {
                iLevelName = aLevelName;
                iBackgroundImage = aBackgroundImageName;
                iLevelGrid = aLevelGrid;
                iLevelType = aType;
                iSecondsAvailableForLevel = aSecondsForLevel;
                iNumberOfRocks = aNumberOfRocks;
                iNumberToClear = aNumberToClear;
                iMillisecondDelay = aMillisecondDelay;
                iRandomObjects = aRandomObjects;
                iNumberOfBags = aNumberOfBags;
                iNumberOfDynamiteSticks = aNumberOfDynamiteSticks;
                iNumberOfPickups = aNumberOfPickups;
                iObjective = aObjective;
                // Height is the row count and width is the longest row, so rows may be ragged:
                // rows of length 2, 4 and 1 give iGx 4 and iGy 3, and CreateLevelObjects fills the
                // missing cells with empty GridCells.
                iGy = (uint)aLevelGrid.Count();
                iGx = 0;
                foreach (string row in aLevelGrid)
                    iGx = Math.Max((uint)(row.Length), iGx);
            }
        }

        /// <summary>
        /// Mutable holder for whatever occupies one grid position; objects are handed their cell
        /// through AddGridCell, so both the object and the level see the same instance.
        /// </summary>
        public class GridCell
        {
            public GridObject iObject;

            public GridObject GridObject
            {
                get { return iObject; }
                set { iObject = value; }
            }

            public GridCell(GridObject aObject)
            {
                iObject = aObject;
            }
        }

        public enum LevelStyleType
        {
            CLEAR_THE_RUBBLE,
            ROCKFALL,
            DEMO
        }

        public enum LevelObjectiveType
        {
            CLEAR_THE_SCREEN,
            CLEAR_JEWELS,
            CLEAR_ROCKS
        }

        /// <summary>
        /// GetLevelStatus recomputes this on every call except when it is PAUSED, which sticks
        /// until changed through Status.
        /// </summary>
        public enum LevelStatus
        {
            PLAYING,
            GAME_OVER,
            COMPLETE,
            TIME_SHORT,
            PAUSED
        }

        private enum MovementType
        {
            UP,
            DOWN,
            LEFT,
            RIGHT,
            LEFT_DOWN_DIAGONAL,
            RIGHT_DOWN_DIAGONAL
        }

        #endregion

        #region Attributes
        private LevelType iLevelData;
        private Texture2D iBackgroundTexture, iBorderTexture, iScoreBoardTexture;
        private Rectangle iScoreBoardFrame;
        private Rectangle iWindowFrame, iFullScreenFrame;
        private GameServicesObjects iGSO;
        public uint iStartScreenOffsetX = 80; // Offset in pixels when level data line starts to account for rock 0, 0 position (left-up).
        public uint iStartScreenOffsetY = 30; // Offset in pixels when level start to account for rock 0, 0 position (left-up).
        /// <summary>
        /// Cell size in pixels; every conversion between grid and screen coordinates uses these two
        /// values.
        /// </summary>
        public uint iNumberOfPixelsPerSquareX = 32;
        public uint iNumberOfPixelsPerSquareY = 32;
        /// <summary>
        /// Indexed [column, row] and sized iGx by iGy; every element is non-null after
        /// CreateLevelObjects.
        /// </summary>
        private GridCell[,] iLevelCells;
        /// <summary>
        /// iDrawList holds every live object to update and draw; iRemoveList queues removals so
        /// objects can ask to leave while Update is iterating iDrawList; iBonusObjects waits for
        /// the top-middle cell to be free.
        /// </summary>
        private List<GridObject> iDrawList, iRemoveList, iBonusObjects;
        /// <summary>
        /// Strings finish on one Update pass, go into iCompletedStringList, and are taken off
        /// iDrawStringList at the start of the next pass.
        /// </summary>
        private List<FontString> iDrawStringList, iCompletedStringList;
        /// <summary>
        /// Grid coordinates, not pixels, of every "X" cell; SpawnNewObject picks its targets only
        /// from these.
        /// </summary>
        private List<Vector2> iRockFallPositions;
        /// <summary>
        /// iLastSpawnTime stays TimeSpan.Zero until the first spawn, which turns off the delay
        /// check for that spawn.
        /// </summary>
        private TimeSpan iLastSpawnTime, iSecondsAvailableForLevel, iLevelStartTime;
        private bool iInitializeStartTime, iTimeInitialised; // Used to load acurate time when game actually starts (levelsettings can take time to load).
        private bool iBonusBomb; // Does player get a bonus bomb on this level?
        private ObjectSelector iSelector;
        /// <summary>
        /// iNumberSpawned counts random spawns against iNumberOfRocks; the collectable count starts
        /// at iNumberToClear and grows by one for each gravity-affected object placed from the
        /// grid.
        /// </summary>
        private uint iNumberSpawned, iNumberOfCollectableObjectsOnLevel;

        public Vector2 iStartPosition;
        private SpriteFont iFont;
        private Vector2 iTimeCoords;

        private uint iScoreBoardHeight, iScoreBoardStartY;

        /// <summary>
        /// Remaining time formatted as HH:MM:SS, rebuilt on each playing Update and drawn on the
        /// scoreboard.
        /// </summary>
        private string iTimeLeft = "";

        private PlayerData iPlayer1Data, iPlayer2Data;
        private Texture2D iStaticTexture;

        protected LevelStatus iLevelStatus;
        private Door iExitDoor;
        private Sprite2D iBonusBombExplosion;
        /// <summary>
        /// One Random is shared by the explosion screen shake and the left/right choice in
        /// CalculateFallOff.
        /// </summary>
        private Random iShakeLevel;
        /// <summary>
        /// iRemovingObject is true when any object was in RemovingState on the last Update; it
        /// holds back selector input and player updates until the removal finishes.
        /// </summary>
        private bool iClearScreenBonusAwarded, iRemovingObject;
        #endregion

        #region Functions
        /// <summary>
        /// Called at every ResetLevel. The first call comes from this class's constructor, before a
        /// derived constructor body has run, so the override cannot rely on fields that body sets.
        /// </summary>
        protected abstract LevelType DefineLevelData();
        private bool iFirstDraw = true;

        public Sprite2D BonusBombExplosion
        {
            get { return iBonusBombExplosion; }
            set { iBonusBombExplosion = value; }
        }

        public LevelStatus Status
        {
            get { return iLevelStatus; }
            set { iLevelStatus = value; }
        }

        public Door ExitDoor
        {
            get { return iExitDoor; }
            set { iExitDoor = value; }
        }

        public PlayerData Player1Data
        {
            get { return iPlayer1Data; }
        }

        public PlayerData Player2Data
        {
            get { return iPlayer2Data; }
        }

        /// <summary>
        /// The base component takes its game from the services singleton, and ResetLevel builds the
        /// grid right away, so a new level can be updated and drawn at once.
        /// </summary>
        public Level(PlayerData aPlayer1Data, PlayerData aPlayer2Data, SpriteFont aFont)
            : base(GameServicesObjects.GetInstance().Game)
        {
            iGSO = GameServicesObjects.GetInstance();
            iPlayer1Data = aPlayer1Data;
            iPlayer2Data = aPlayer2Data;
            iFont = aFont;
            ResetLevel();
        }

        public void ResetLevel()
        {
            iLevelData = DefineLevelData();
            // Centres the grid horizontally. WindowSize's X and Y are used as the window's left
            // and top, and Z and W as its width and height, as ResetMainFrame shows. An int minus
            // a uint is computed as a long, so the value stays signed. Example: left 0, width 800,
            // 20 columns of 32 pixels gives 0 + 400 - 320 + 16 = 96. A grid wider than the window
            // is clamped to 0 instead of wrapping.
            long x = (int)iGSO.WindowSize.X + ((int)iGSO.WindowSize.Z / 2 - iLevelData.iGx * iNumberOfPixelsPerSquareX / 2 + iNumberOfPixelsPerSquareX /2 );
            iStartScreenOffsetX = (uint)Math.Max(0, x); // Offset in pixels when level data line starts to account for rock 0, 0 position (left-up).
            // The grid's top row starts one cell (32 pixels) below the top of the window.
            iStartScreenOffsetY = Math.Max(0u, (uint)iGSO.WindowSize.Y + iNumberOfPixelsPerSquareX); // Offset in pixels when level start to account for rock 0, 0 position (left-up).
            iNumberSpawned = 0;
            // The level's time limit; Update adds 10 seconds to it once when the screen is
            // cleared.
            iSecondsAvailableForLevel = new TimeSpan(0, 0, (int)iLevelData.iSecondsAvailableForLevel);
            if (iLevelData.iLevelType != LevelStyleType.DEMO)   // Demo just gets main game loop for background.
            {
                iBackgroundTexture = TextureLibrary.GetInstance().GetTexture(iLevelData.iBackgroundImage);
                iBorderTexture = TextureLibrary.GetInstance().GetTexture("Backgrounds/border");
                iScoreBoardTexture = TextureLibrary.GetInstance().GetTexture("Backgrounds\\ScoreBoard");

                // The frames must exist before the first Draw bakes the border and background into
                // the cached texture.
                ResetMainFrame();
            }
            
            iShakeLevel = new Random();
            // New lists on every reset drop all objects and strings left from the previous run,
            // including demo restarts.
            iDrawList = new List<GridObject>();
            iRemoveList = new List<GridObject>();
            iBonusObjects = new List<GridObject>();
            iDrawStringList = new List<FontString>();
            iCompletedStringList = new List<FontString>();

            iRockFallPositions = new List<Vector2>();
            iLastSpawnTime = TimeSpan.Zero;
            iStartPosition = Vector2.Zero;
            // The start time is taken on the next playing Update rather than here, so level setup
            // does not use up the player's time.
            iInitializeStartTime = true;
            iTimeInitialised = false;
            iBonusBomb = false;
            iBonusBombExplosion = null;
            // Must run after the lists above exist, because it adds objects to iDrawList and fills
            // iRockFallPositions.
            CreateLevelObjects();
            if (iLevelData.iLevelType != LevelStyleType.DEMO)
            {
                // Create player score area
                iScoreBoardHeight = (uint)(iScoreBoardTexture.Height + 40);
                // Puts the band at the bottom of the window: with top 0, height 600 and a 60-pixel
                // texture, the band is 100 pixels high and starts at Y 500.
                iScoreBoardStartY = (uint)(iGSO.WindowSize.W - iScoreBoardHeight) + (uint)(iGSO.WindowSize.Y);
                iScoreBoardFrame = new Rectangle((int)iGSO.WindowSize.X, (int)iScoreBoardStartY, (int)iGSO.WindowSize.Z, (int)iScoreBoardHeight);
                int strYPos = (int)iScoreBoardStartY + 5;
                iPlayer1Data.SetPosition(new Vector2(iGSO.WindowSize.X + 140, strYPos));
                // Timer text sits 34 pixels left of the window's centre and 5 pixels above the
                // scoreboard band.
                iTimeCoords = new Vector2((int)iGSO.WindowSize.Z / 2 - 34 + iGSO.WindowSize.X, iScoreBoardStartY - 5);
                iPlayer1Data.SetBagsDynamitePickups(iLevelData.iNumberOfBags, iLevelData.iNumberOfDynamiteSticks, iLevelData.iNumberOfPickups);
            }
            iFirstDraw = true;
            iClearScreenBonusAwarded = false;
        }

        /// <summary>
        /// A queue without duplicates; SpawnNewObject places these one at a time, in the order
        /// added, at the top-middle cell.
        /// </summary>
        public void AddToBonusObjects(GridObject aObj)
        {
            if (!iBonusObjects.Contains(aObj))
                iBonusObjects.Add(aObj);
        }

        /// <summary>
        /// Rebuilds both frames from the current window and viewport; calling it after the bomb
        /// explosion also undoes the shake offset written into iFullScreenFrame.Y.
        /// </summary>
        public void ResetMainFrame()
        {
            iWindowFrame = new Rectangle((int)iGSO.WindowSize.X, (int)iGSO.WindowSize.Y, (int)iGSO.WindowSize.Z, (int)iGSO.WindowSize.W);
            iFullScreenFrame = new Rectangle(0, 0, iGSO.Graphics.GraphicsDevice.Viewport.Width, iGSO.Graphics.GraphicsDevice.Viewport.Height);
        }

        public uint CalculateScreenCoordX(uint aGridX)
        {
            // Gives the left edge of a column: with offset 96, column 3 is at 96 + 3 * 32 = 192.
            return iStartScreenOffsetX + aGridX * iNumberOfPixelsPerSquareX;
        }
        public uint CalculateScreenCoordY(uint aGridY)
        {
            return iStartScreenOffsetY + aGridY * iNumberOfPixelsPerSquareY;
        }

        /// <summary>
        /// Reverses the two methods above. Integer division maps every pixel inside a cell to that
        /// cell, so X 200 with offset 96 gives (200 - 96) / 32 = 3. Inputs must be at or past the
        /// offsets because the subtraction is unsigned.
        /// </summary>
        public void CalculateGridPosition(uint aScreenCoordX, uint aScreenCoordY, ref uint aGridX, ref uint aGridY)
        {
            aGridX = (aScreenCoordX - iStartScreenOffsetX) / iNumberOfPixelsPerSquareX;
            aGridY = (aScreenCoordY - iStartScreenOffsetY) / iNumberOfPixelsPerSquareY;
        }

        /// <summary>
        /// Calculates the Y drop distance for an object.
        /// </summary>
        /// <param name="aObject">Object to drop</param>
        /// <param name="aDropDistancePixels">Screen Y coordinate the object drops to</param>
        /// <returns>True if the object can drop</returns>
        public bool CalculateDropDistance(GridObject aObject, ref uint aDropDistancePixels)
        {
            uint X = 0, Y = 0, l;

            // Always drop in Y direction at moment.
            CalculateGridPosition((uint)aObject.Position.X, (uint)aObject.Position.Y, ref X, ref Y);
            // Starts from the object's own row and moves l down through each following cell that
            // is empty or already holds this object, stopping at the first other object or at the
            // bottom row.
            l = Y;
            for (uint i = (Y + 1); i < iLevelData.iGy; ++i)
            {
                GridObject go = iLevelCells[X, i].GridObject;
                if (go == null || go == aObject)
                    l = i;
                else
                    break;
            }
            // Example: the object is on row 2, rows 3 and 4 are free and row 5 is filled, so l is
            // 4 and this returns row 4's pixel Y with true. If row 3 is filled, the output is the
            // current row's Y and the result is false.
            aDropDistancePixels = CalculateScreenCoordY(l);
            return (l != Y);
        }

        /// <summary>
        /// Lets an object that rests on a stationary object, with no gravity-affected object
        /// directly above it, step one column sideways on the same row. The ref outputs are written
        /// only when this returns true.
        /// </summary>
        public bool CalculateFallOff(GridObject aObj, ref uint newXCoord, ref uint newYCoord)
        {
            bool fell = false;
            uint oldGridX = 0;
            uint oldGridY = 0;

            CalculateGridPosition((uint)(aObj.Position.X), (uint)(aObj.Position.Y), ref oldGridX, ref oldGridY);

            // Objects without gravity above are ignored, so only a falling-type object on top pins
            // this one in place.
            GridObject objectAbove = (oldGridY > 0) ? iLevelCells[oldGridX, oldGridY - 1].GridObject : null;
            objectAbove = ((objectAbove != null) && objectAbove.GravityEffect) ? objectAbove : null;

            GridObject objectBelow = oldGridY < (GetMaxGridY() - 1) ? iLevelCells[oldGridX, oldGridY + 1].GridObject : null;
            objectBelow = ((objectBelow != null) && (objectBelow.Stationary)) ? objectBelow : null;

            // Reaching this block means objectBelow is non-null, which needs oldGridY below the
            // last row, so the oldGridY + 1 lookups below stay in range.
            if ((objectAbove == null) && (objectBelow != null))
            {
                bool left = false;
                bool right = false;

                if (oldGridX > 0)
                {
                    GridObject any = iLevelCells[oldGridX - 1, oldGridY].GridObject;
                    GridObject lowerAny = iLevelCells[oldGridX - 1, oldGridY + 1].GridObject;
                    bool lowerLeftObjMovable = (lowerAny == null || !lowerAny.Stationary);
                    // A side is open when the cell beside is empty and the cell diagonally below
                    // it is empty or not stationary, so the object has somewhere to drop.
                    left = (any == null) && lowerLeftObjMovable;
                }
                if (oldGridX < (GetMaxGridX() - 1))
                {
                    GridObject any = iLevelCells[oldGridX + 1, oldGridY].GridObject;
                    GridObject lowerAny = iLevelCells[oldGridX + 1, oldGridY + 1].GridObject;
                    bool lowerRightObjMovable = (lowerAny == null || !lowerAny.Stationary);
                    right = (any == null) && lowerRightObjMovable;
                }
                // The && stops oldGridX - 1 from being evaluated at column 0, where left is still
                // false. A side is refused while something in that column above could still fall
                // into the gap.
                if (left && IsMovementInColumnAbove(oldGridX - 1, oldGridY))
                    left = false;
                if (right && IsMovementInColumnAbove(oldGridX + 1, oldGridY))
                    right = false;
                if (left && right)
                {
                    // Next(2) returns 0 or 1, so when both sides are open each is picked with
                    // equal chance.
                    uint select = (uint)iShakeLevel.Next(2);
                    left = (select == 0);
                    right = (select == 1);
                }
                if (left)
                {
                    newXCoord = CalculateScreenCoordX(oldGridX - 1);
                    newYCoord = CalculateScreenCoordY(oldGridY);
                    fell = true;
                }
                else if (right)
                {
                    newXCoord = CalculateScreenCoordX(oldGridX + 1);
                    newYCoord = CalculateScreenCoordY(oldGridY);
                    fell = true;
                }
            }
            return fell;
        }

        /// <summary>
        /// Scans the column from the given row up to row 0, and the first object found decides. A
        /// gravity object that is not being moved gives true, an object without gravity blocks and
        /// gives false, and a gravity object that is being moved is skipped. Row 0, a column out of
        /// range or an empty column gives false.
        /// </summary>
        public bool IsMovementInColumnAbove(uint aColumnNo, uint aRowNo)
        {
            bool retVal = false;
            if ((aColumnNo >= GetMaxGridX()) || (aRowNo <= 0))
                return false;

            for (int z = ((int)aRowNo); z >= 0; --z)
            {
                GridObject obj = iLevelCells[aColumnNo, z].GridObject;
                if (obj != null)
                {
                    if (obj.GravityEffect && !obj.BeingMoved)
                    {
                        retVal = true;
                        break;
                    }
                    else if (!obj.GravityEffect)
                    {
                        retVal = false;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Overwrites the cell without checks; callers in this class also call the object's
        /// AddGridCell so that object and cell point at each other.
        /// </summary>
        public void AddToLevelCells(uint aX, uint aY, GridObject aObject)
        {
            iLevelCells[aX, aY].GridObject = aObject;
        }

        public GridCell GetCell(uint aX, uint aY)
        {
            return iLevelCells[aX, aY];
        }

        /// <summary>
        /// Returns rightmost X position in terms of pixels.
        /// </summary>
        public uint GetMaxX()
        {
            // This is the grid's right edge, one pixel past the last column; GetMaxY works the
            // same way vertically.
            return iStartScreenOffsetX + iLevelData.iGx * iNumberOfPixelsPerSquareX;
        }

        /// <summary>
        /// Returns bottommost Y position in terms of pixels.
        /// </summary>
        public uint GetMaxY()
        {
            return iStartScreenOffsetY + iLevelData.iGy * iNumberOfPixelsPerSquareY;
        }

        /// <summary>
        /// Returns positions in grid terms.
        /// </summary>
        public uint GetMaxGridX()
        {
            return iLevelData.iGx;
        }

        public uint GetMaxGridY()
        {
            return iLevelData.iGy;
        }

        /// <summary>
        /// Builds the cells row by row so that every index holds a GridCell. Characters past the
        /// end of a short row become empty cells.
        /// </summary>
        private void CreateLevelObjects()
        {
            // The starting count; each gravity-affected object placed from the grid adds one more
            // below.
            iNumberOfCollectableObjectsOnLevel = iLevelData.iNumberToClear;
            // The default start is the grid origin. A "1" cell overrides it, and with several such
            // cells the last in row order wins.
            iStartPosition.X = CalculateScreenCoordX(0);
            iStartPosition.Y = CalculateScreenCoordY(0);
            iLevelCells = new GridCell[iLevelData.iGx, iLevelData.iGy];

            for (uint y = 0; y < iLevelData.iGy; ++y)
            {
                string line = iLevelData.iLevelGrid[y];
                for (uint x = 0; x < iLevelData.iGx; ++x)
                {
                    // The x < line.Length test keeps Substring inside ragged rows.
                    if (x < line.Length && line.Substring((int)x, 1) == "X")
                    {
                        // Disable so not overwritten later on when object falls.
                        iRockFallPositions.Add(new Vector2(x, y));
                        iLevelCells[x, y] = new GridCell(null);
                    }
                    else if (x < line.Length && line.Substring((int)x, 1) == "1")
                    {
                        iLevelCells[x, y] = new GridCell(null);
                        iStartPosition.X = CalculateScreenCoordX(x);
                        iStartPosition.Y = CalculateScreenCoordY(y);
                    }
                    else
                    {
                        GridObject obj = null;
                        if (x < line.Length)
                            obj = GraphicsFactory.CreateGridObject(line.Substring((int)x, 1), this);
                        // A null from the factory leaves the cell empty; a non-null object gets
                        // its pixel position, a link to its cell and a place in the draw list.
                        iLevelCells[x, y] = new GridCell(obj);
                        if (obj != null)
                        {
                            if (obj.GravityEffect)
                                ++iNumberOfCollectableObjectsOnLevel;
                            obj.Position = new Vector2((int)CalculateScreenCoordX(x), (int)CalculateScreenCoordY(y));
                            obj.AddGridCell(iLevelCells[x, y]);
                            AddToDrawList(obj);
                        }
                    }
                }
            }
            if (iLevelData.iLevelType != LevelStyleType.DEMO)
            {
                // The selector follows player 1's controls; a DEMO level has none, so Update and
                // Draw skip selection.
                iSelector = new ObjectSelector(this, iPlayer1Data.Control, iPlayer1Data);
            }
        }

        /// <summary>
        /// Checked in priority order: PAUSED sticks, an exit door with the next level selected
        /// gives COMPLETE, then zero or less remaining gives GAME_OVER, up to 30 seconds gives
        /// TIME_SHORT, and otherwise PLAYING. Example: 120 seconds available and 95 used leaves 25,
        /// so the result is TIME_SHORT. Time comes from PlayerTime, not aGameTime.
        /// </summary>
        public LevelStatus GetLevelStatus(GameTime aGameTime)
        {
            if (iLevelStatus == LevelStatus.PAUSED)
                return LevelStatus.PAUSED;

            TimeSpan timeSpan = CalculateSecondsLeft(Time.PlayerTime.GetInstance().ElapsedTime);
            iLevelStatus = LevelStatus.PLAYING;
            if ((ExitDoor != null) && ExitDoor.NextLevelSelected)
            {
                iLevelStatus = LevelStatus.COMPLETE;
            }
            else if (timeSpan.TotalSeconds <= 0)
            {
                iLevelStatus = LevelStatus.GAME_OVER;
            }
            else if (timeSpan.TotalSeconds <= 30)
            {
                iLevelStatus = LevelStatus.TIME_SHORT;
            }
            return iLevelStatus;
        }

        /// <summary>
        /// Renders the border, background, scoreboard and every Platform to an offscreen target,
        /// then copies the pixels into a standalone texture so the render target can be disposed. A
        /// null size defaults to the back buffer's size.
        /// </summary>
        public Texture2D CreateBackgroundTexture(int? aWidth, int? aHeight, GameTime aGameTime)
        {
            PresentationParameters pback = iGSO.Graphics.GraphicsDevice.PresentationParameters;
            aWidth = (aWidth == null) ? pback.BackBufferWidth : aWidth;
            aHeight = (aHeight == null) ? pback.BackBufferHeight : aHeight;

            RenderTarget2D renderTarget = new RenderTarget2D(iGSO.Graphics.GraphicsDevice, aWidth.Value, aHeight.Value);
            // Everything between here and SetRenderTarget(null) draws into the target; End must
            // come first so the batched sprites are flushed into it.
            iGSO.Graphics.GraphicsDevice.SetRenderTarget(renderTarget);

            iGSO.Graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

            SpriteBatch spriteBatch = iGSO.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            spriteBatch.Draw(iBorderTexture, iFullScreenFrame, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, iBorderLayer);
            spriteBatch.Draw(iBackgroundTexture, iWindowFrame, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, iBackgroundLayer);
            spriteBatch.Draw(iScoreBoardTexture, iScoreBoardFrame, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, iScoreBoardLayer);

            // Platforms are baked in once here and RenderGridObjects skips them, so a platform
            // that changes after the first Draw is not shown changing.
            foreach (GridObject obj in iDrawList)
                if (obj is Platform)
                {
                    obj.SBatch = spriteBatch;
                    obj.Draw(aGameTime);
                }

            iGSO.SpriteBatch.End();

            iGSO.Graphics.GraphicsDevice.SetRenderTarget(null);

            Texture2D returnTexture = new Texture2D(iGSO.Graphics.GraphicsDevice, renderTarget.Width,
                                                    renderTarget.Height);
            Color[] textureData = new Color[renderTarget.Width * renderTarget.Height];

            // The pixels go from GPU to CPU and back again; the cost is paid once per level
            // because Draw caches the result.
            renderTarget.GetData<Color>(textureData);
            returnTexture.SetData<Color>(textureData);
            renderTarget.Dispose();

            return returnTexture;
        }

        /// <summary>
        /// True when every gravity-affected object has finished animating; other objects are
        /// ignored, and an empty draw list gives true.
        /// </summary>
        public bool AnimationComplete()
        {
            bool retVal = true;
            foreach (GridObject obj in iDrawList)
            {
                if (obj.GravityEffect && !obj.AnimationCompleted)
                {
                    retVal = false;
                    break;
                }
            }
            return retVal;
        }

        public override void Update(GameTime aGameTime)
        {
            if (iLevelStatus == LevelStatus.PAUSED)
                return;

            // Spawning, the timer, the selector and player updates run only while PLAYING or
            // TIME_SHORT; objects, strings and the explosion below keep updating in the other
            // states.
            if ((iLevelStatus == LevelStatus.PLAYING) || (iLevelStatus == LevelStatus.TIME_SHORT))
            {
                // Check if spawning a bonus
                if (iPlayer1Data != null)
                {
                    // Points are used up only when the spawn succeeds, so a bonus blocked by a
                    // full spawn row or the spawn delay is tried again next frame.
                    if (iPlayer1Data.BonusDeserved)
                        if (SpawnNewObject(true, false, false))
                            iPlayer1Data.UseBonus();
                    // A pending bomb from the exit door opening takes priority over a bomb earned
                    // through points.
                    if (iBonusBomb)
                    {
                        if (SpawnNewObject(false, iBonusBomb, false))
                            iBonusBomb = false;
                    }
                    else if (iPlayer1Data.BonusBombDeserved)
                    {
                        Random rand = new Random();
                        // Next(3) returns 0, 1 or 2, so a bomb comes one time in three and a
                        // mystery item otherwise.
                        if (rand.Next(3) == 1)
                        {
                            if (SpawnNewObject(false, true, false))
                                iPlayer1Data.UseBonusBombPoints();
                        }

                        else if (SpawnNewObject(false, false, true))
                            iPlayer1Data.UseBonusBombPoints();
                    }
                }

                // The plain call also places any queued bonus object, and it is limited by the
                // rock quota and the spawn delay.
                SpawnNewObject(false, false, false);
                if (iInitializeStartTime)
                {
                    iLevelStartTime = Time.PlayerTime.GetInstance().ElapsedTime;
                    iInitializeStartTime = false;
                    iTimeInitialised = true;
                }
                if (iTimeInitialised)
                {
                    TimeSpan timeSpan = CalculateSecondsLeft(Time.PlayerTime.GetInstance().ElapsedTime);
                    // In demo mode, running out of time restarts the level instead of ending it.
                    if ((iLevelData.iLevelType == LevelStyleType.DEMO) && (timeSpan.TotalSeconds < 0))
                    {
                        // Dirty hack to reset level for demo mode.
                        ResetLevel();
                    }
                    // Each part is padded to two digits: 1 minute 5 seconds shows as "00:01:05".
                    string hrs = "" + timeSpan.Hours;
                    hrs = hrs.PadLeft(2, '0');
                    string mins = "" + timeSpan.Minutes;
                    mins = mins.PadLeft(2, '0');
                    string secs = "" + timeSpan.Seconds;
                    secs = secs.PadLeft(2, '0');
                    iTimeLeft = hrs + ":" + mins + ":" + secs;
                }
                // Selection is frozen during a bomb explosion, while any object is being removed,
                // and once the level is over or complete.
                if ((iSelector != null) && (iBonusBombExplosion == null) && !iRemovingObject &&
                    (iLevelStatus != LevelStatus.GAME_OVER) && (iLevelStatus != LevelStatus.COMPLETE))
                {
                    iSelector.Update(aGameTime);
                }
                if ((iPlayer1Data != null) && !iRemovingObject)
                {
                    iPlayer1Data.NumberOfObjectsToClear = iNumberOfCollectableObjectsOnLevel;
                    iPlayer1Data.Update();
                    // Once nothing remains to clear, the door opens; only the first time, while
                    // the door is still shut, is a bonus bomb queued. This relies on ExitDoor
                    // having been assigned.
                    if (iPlayer1Data.GetRemainingObjects() <= 0)
                    {
                        if (ExitDoor.DoorOpen == false)
                        {
                            iBonusBomb = true;
                        }
                        ExitDoor.OpenDoor();
                    }
                }
                if (iPlayer2Data != null)
                {
                    iPlayer2Data.NumberOfObjectsToClear = iNumberOfCollectableObjectsOnLevel;
                    iPlayer2Data.Update();
                }
                
            }
            // Starts true only when all random rocks have spawned; any Rock or Jewel still in the
            // draw list then makes it false.
            bool rocksCleared = (iNumberSpawned >= iLevelData.iNumberOfRocks);
            // Reset each frame and set again if any object is still in its removal state.
            iRemovingObject = false;
            foreach (GridObject obj in iDrawList)
            {
                obj.Update(aGameTime);
                if (obj is Rock || obj is Jewel)
                    rocksCleared = false;
                if (!iRemovingObject)
                    iRemovingObject = obj.GetState() is Graphics.GridObjectStates.RemovingState;
            }
            if (iLevelData.iLevelType != LevelStyleType.DEMO)
            {
                // The clear-screen reward is given once per reset: two bonuses, 10 extra seconds
                // and a floating "+10 Seconds" label near the timer.
                if (rocksCleared && (iClearScreenBonusAwarded == false))
                {
                    iPlayer1Data.AddBonuses(2);
                    iClearScreenBonusAwarded = true;
                    // Add extra ten seconds.
                    int secs = (int)iSecondsAvailableForLevel.TotalSeconds;
                    iSecondsAvailableForLevel = new TimeSpan(0, 0, secs + 10);
                    ScoringFont.CreateScore(this, "+10 Seconds", (int)iTimeCoords.X + 50, (int)iTimeCoords.Y);
                }
            }
            // Removals are applied after the loop over iDrawList, because changing a List during
            // foreach makes the enumerator throw InvalidOperationException. The grid cells are not
            // touched here.
            foreach (GridObject obj in iRemoveList)
            {
                if (iDrawList.Contains(obj))
                    iDrawList.Remove(obj);
            }
            iRemoveList.Clear();

            foreach (FontString fs in iCompletedStringList)
            {
                if (iDrawStringList.Contains(fs))
                    iDrawStringList.Remove(fs);
            }

            iCompletedStringList.Clear();
            foreach (FontString fs in iDrawStringList)
            {
                fs.Update(Time.PlayerTime.GetInstance().ElapsedTime);
                if (fs.CompletedAnimation && fs.CompletedMovement)
                    iCompletedStringList.Add(fs);
            }
            if (iBonusBombExplosion != null)
            {
                iBonusBombExplosion.Update(aGameTime);
                // Next(50) - 25 gives an offset from -25 to 24 pixels; Draw uses iFullScreenFrame,
                // so the cached background jumps up and down until the explosion ends.
                int jiggleHowMuch = iShakeLevel.Next(50) - 25;
                iFullScreenFrame.Y = jiggleHowMuch;
            }
        }

        public override void Draw(GameTime aGameTime)
        {
            // This is a bit subtle... I'll explain what happens. 
            // 1. On first execution it creates a texture containing scoreboard and background board - 
            // 2. Then after this, every time this function is called it will draw that texture rather than re-draw everything.
            if (iFirstDraw && (iLevelData.iLevelType != LevelStyleType.DEMO))
            {
                iStaticTexture = CreateBackgroundTexture(null, null, aGameTime);
                iFirstDraw = false;
            }
            if (iLevelData.iLevelType != LevelStyleType.DEMO)
            {
                SpriteBatch spriteBatch = iGSO.SpriteBatch;
                // A single Begin/End pair with BackToFront sorting lets the layer constants above
                // order everything drawn in this branch.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                spriteBatch.Draw(iStaticTexture, iFullScreenFrame, null, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, iBackgroundLayer);

                iPlayer1Data.Draw(aGameTime);
                spriteBatch.DrawString(iFont, iTimeLeft, iTimeCoords, Color.White, 0.0f, Vector2.Zero, 1.0f,
                                       SpriteEffects.None, iFontLayer);

                RenderGridObjects(iGSO.SpriteBatch, aGameTime);

                if ((iSelector != null) && (iBonusBombExplosion == null) && !iRemovingObject)
                {
                    iSelector.SBatch = iGSO.SpriteBatch;
                    iSelector.Draw(aGameTime);
                }

                foreach (FontString fs in iDrawStringList)
                    fs.Draw(aGameTime);

                if (iBonusBombExplosion != null)
                {
                    iBonusBombExplosion.SBatch = spriteBatch;
                    iBonusBombExplosion.Draw(aGameTime);
                    if (iBonusBombExplosion.AnimationCompleted)
                    {
                        // The finished explosion is dropped here in Draw, and ResetMainFrame puts
                        // the shaken frame back in place.
                        iBonusBombExplosion = null;
                        ResetMainFrame();
                    }
                }
                iGSO.SpriteBatch.End();
                
            }
            else
            {
                // In demo mode there is no cached texture, so no border, background, scoreboard or
                // platforms are drawn, and this branch calls neither Begin nor End.
                RenderGridObjects(iGSO.SpriteBatch, aGameTime);
                foreach (FontString fs in iDrawStringList)
                    fs.Draw(aGameTime);
            }
        }

        public void AddToDrawList(GridObject aObj)
        {
            // Contains is a linear scan, so adding costs time in proportion to the list's length.
            if (!iDrawList.Contains(aObj))
                iDrawList.Add(aObj);
        }

        public void AddToDrawStringList(FontString aFontString)
        {
            if (!iDrawStringList.Contains(aFontString))
                iDrawStringList.Add(aFontString);
        }

        public void RemoveFromDrawList(GridObject aObj)
        {
            // Only queues the object; it stays in iDrawList until Update processes iRemoveList.
            if (!iRemoveList.Contains(aObj))
                iRemoveList.Add(aObj);
        }

        /// <summary>
        /// Find any objects around aObj and add to aAdjacentObjects.
        /// </summary>
        /// <param name="aObj">Object to explore</param>
        public bool FindAdjacentGridObjects(GridObject aObj, out List<GridObject> aAdjacentObjects)
        {
            // A breadth-first flood fill: the list is both the result and the work queue, and it
            // starts with aObj so the start is counted and never added twice.
            aAdjacentObjects = new List<GridObject>();
            aAdjacentObjects.Add(aObj);

            // If the starting object fails its own selection rules, the result is false and the
            // list holds only that object.
            if (!aObj.SelectionRulesOk())
                return false;

            // For each added object find any other objects near it.
            for (int i = 0; i < aAdjacentObjects.Count(); ++i)
            {
                GridObject obj = aAdjacentObjects[i];
                uint x, y;
                uint cellXCoord = 0;
                uint cellYCoord = 0;
                CalculateGridPosition((uint)obj.Position.X, (uint)obj.Position.Y, ref cellXCoord, ref cellYCoord);

                #region Check to left, right, above and below
                if (cellYCoord > 0)
                {
                    x = cellXCoord;
                    y = cellYCoord - 1;
                    // Neighbours are compared with the object being expanded, not the start
                    // object, so the group spreads through chains of matching objects.
                    AddGridObjectToList(x, y, ref obj, ref aAdjacentObjects);
                }
                if ((cellXCoord + 1) < GetMaxGridX())
                {
                    x = cellXCoord + 1;
                    y = cellYCoord;
                    AddGridObjectToList(x, y, ref obj, ref aAdjacentObjects);
                }
                if ((cellYCoord + 1) < GetMaxGridY())
                {
                    x = cellXCoord;
                    y = cellYCoord + 1;
                    AddGridObjectToList(x, y, ref obj, ref aAdjacentObjects);
                }
                if (cellXCoord > 0)
                {
                    x = cellXCoord - 1;
                    y = cellYCoord;
                    AddGridObjectToList(x, y, ref obj, ref aAdjacentObjects);
                }
                #endregion
            }
            // If > zero adjacent objects return true
            return (aAdjacentObjects.Count() > ((aObj is Rock || aObj is Jewel) ? MIN_OBJECT_REMOVAL : 0));
        }
        #endregion

        #region Helpers

        private TimeSpan CalculateSecondsLeft(TimeSpan aElapsedTime)
        {
            // Remaining is the time available minus the time since the start: 90 seconds
            // available, started at 10 and now at 40 leaves 60. The result goes negative once time
            // runs out.
            return iSecondsAvailableForLevel.Subtract(aElapsedTime - iLevelStartTime);
        }

        private void AddGridObjectToList(uint aX, uint aY, ref GridObject aObj, ref List<GridObject> aList)
        {
            // A neighbour is added only if it is the same type, passes its selection rules and is
            // not already listed; the Contains check keeps the flood fill from visiting a cell
            // twice.
            GridObject cellObject = iLevelCells[aX, aY].GridObject;
            if (cellObject != null)
            {
                if (cellObject.IsTheSameTypeAs(aObj) &&
                    cellObject.SelectionRulesOk() && !aList.Contains(cellObject))
                {
                    aList.Add(cellObject);
                }
            }
        }

        private void RenderGridObjects(SpriteBatch aSpriteBatch, GameTime aGameTime)
        {
            foreach (GridObject obj in iDrawList)
            {
                // Platforms are already in the cached background texture, so they are not drawn
                // again.
                if (!(obj is Platform))
                {
                    obj.SBatch = aSpriteBatch;
                    obj.Draw(aGameTime);
                }
            }
        }

        /// <summary>
        /// Runs in two phases. Plain calls first try to drop the oldest queued bonus object into
        /// the top-middle cell. Then, after the spawn delay, a random empty "X" cell receives a
        /// random object or the requested bonus. The return value says whether a spawn happened.
        /// </summary>
        private bool SpawnNewObject(bool aBonusItem, bool aBonusBomb, bool aMysteryBonus)
        {
            bool retVal = false;

            if (!aBonusItem && !aBonusBomb && !aMysteryBonus && (iBonusObjects.Count > 0))
            {
                // Deal with spawning from top first.
                GridObject bonusObj = iBonusObjects[0];
                // Integer halving of the width, so a 15-column grid uses column 7.
                Vector2 fromTop = new Vector2((GetMaxGridX() / 2), 0);
                GridObject testObj = GetCell((uint)fromTop.X, (uint)fromTop.Y).GridObject;

                if (testObj == null)
                {
                    iBonusObjects.Remove(bonusObj);
                    Vector2 position = new Vector2((int)CalculateScreenCoordX((uint)fromTop.X),
                                                   (int)CalculateScreenCoordY((uint)fromTop.Y));
                    bonusObj.Position = position;
                    bonusObj.AddGridCell(iLevelCells[(int)fromTop.X, (int)fromTop.Y]);
                    AddToLevelCells((uint)fromTop.X, (uint)fromTop.Y, bonusObj);
                    AddToDrawList(bonusObj);
                    retVal = true;
                }
            }

            // The rock quota limits only plain spawns, so bonus items can still fall after every
            // rock has come down.
            if (!aBonusItem && !aBonusBomb && !aMysteryBonus && (iNumberSpawned >= iLevelData.iNumberOfRocks))
                return retVal;

            if (iLastSpawnTime != TimeSpan.Zero)
            {
                TimeSpan timeDifference = Time.PlayerTime.GetInstance().ElapsedTime - iLastSpawnTime;
                // Example: with a 500 ms delay, a last spawn at 3.2 s and now at 3.6 s, 400 ms has
                // passed, which is 500 or less, so nothing spawns this frame.
                if (timeDifference.TotalMilliseconds <= iLevelData.iMillisecondDelay)
                    return retVal;
            }

            int sizeOfRockFallPositions = iRockFallPositions.Count();
            Random random = new Random();
            // If rock falls and position is occupied pick another location.
            bool foundPos = false;
            #region Loop to see if any positions available
            // Checking for at least one empty spawn cell here is what ends the random retry loop
            // below.
            foreach (Vector2 pos in iRockFallPositions)
            {
                GridObject cellObject = iLevelCells[(int)pos.X, (int)pos.Y].GridObject;
                if (cellObject == null)
                {
                    // At least one blank position.
                    foundPos = true;
                    break;
                }
            }
            if (!foundPos)
                return retVal;
            #endregion
            // The timestamp is set before the object is chosen, so the delay spaces out every kind
            // of spawn alike.
            iLastSpawnTime = Time.PlayerTime.GetInstance().ElapsedTime;
            Vector2 posToRain;
            int attempt;
            do
            {
                // Draws positions at random until one is empty, which the check above ensures
                // exists.
                attempt = random.Next(sizeOfRockFallPositions);
                posToRain = iRockFallPositions[attempt];
            } while (iLevelCells[(int)posToRain.X, (int)posToRain.Y].GridObject != null);

            GridObject obj = null;

            if (!aBonusItem && !aBonusBomb && !aMysteryBonus)
            {
                // Each character of iRandomObjects is equally likely, so a character that appears
                // twice in a three-character string is picked two times in three.
                int whatObject = random.Next(iLevelData.iRandomObjects.Length);
                obj = GraphicsFactory.CreateGridObject(iLevelData.iRandomObjects.Substring(whatObject, 1), this);
                // Only random spawns count toward the quota; bonuses do not.
                ++iNumberSpawned;
            }
            else
            {
                if (aBonusItem)
                {
                    // The player gets more of whichever item they hold fewer of. objChance / 3 is
                    // 3 in integer division, so a bag comes 5 times in 10 normally, 8 in 10 with
                    // fewer bags than dynamite, and 2 in 10 with more bags.
                    int objChance = 10;
                    int magicPercentError = objChance / 2;
                    if (iPlayer1Data.Bags < iPlayer1Data.Dynamite)
                    {
                        magicPercentError += objChance / 3;
                    }
                    else if (iPlayer1Data.Bags > iPlayer1Data.Dynamite)
                    {
                        magicPercentError -= objChance / 3;
                    }
                    int thePick = random.Next(objChance);
                    obj = GraphicsFactory.CreateGridObject((thePick < magicPercentError) ? "BAG" : "DYN", this);
                }
                else if (aBonusBomb)
                {
                    obj = GraphicsFactory.CreateGridObject("BOMB", this);
                }
                else if (aMysteryBonus)
                {
                    obj = GraphicsFactory.CreateGridObject("MYSTERY", this);
                }
            }
            if (obj != null)
            {
                // Vector2 is a struct returned by a property, so the position is copied, changed
                // and assigned back as a whole.
                Vector2 posTemp = obj.Position;
                posTemp.X = CalculateScreenCoordX((uint)posToRain.X);
                posTemp.Y = CalculateScreenCoordY((uint)posToRain.Y);
                obj.Position = posTemp;
                obj.AddGridCell(iLevelCells[(int)posToRain.X, (int)posToRain.Y]);
                AddToLevelCells((uint)posToRain.X, (uint)posToRain.Y, obj);
                AddToDrawList(obj);
            }

            return true;
        }
        #endregion
    }
}

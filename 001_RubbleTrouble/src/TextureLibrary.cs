/*
 * Caches textures by asset name and turns named sprites into source rectangles on grid-shaped
 * sprite sheets, shared through one lazily created instance. GetTexture loads through the game's
 * content manager on the first request for a name and returns the stored texture after that. A
 * sheet's layout must be registered with DefineSpriteSheet, and each sprite name tied to a square
 * number with MapNameToSquareNumber, before GetRectangle can resolve that name. The static letter
 * table lets level grids and grid objects share keys into those sprite names.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble
{
    public class TextureLibrary
    {
        private static TextureLibrary sTextureLibrary;
        /// <summary>
        /// Keys are grid letters or short tags and values are the sprite names passed to
        /// GetRectangle, as Marble does with "M"; a key added twice would make Add throw during
        /// type initialisation.
        /// </summary>
        public static Dictionary<string, string> sLetterToGraphicsName;

        /// <summary>
        /// Layout of one sheet: equal squares separated by partition lines, with a partition also
        /// before the first row and the first column.
        /// </summary>
        public struct SpriteSheetType
        {
            public uint iXSquares;
            public uint iYSquares;
            public uint iPixelsPerSquare;
            public uint iPartitionPixels;
        };
        /// <summary>
        /// Loaded textures keyed by asset name, filled by GetTexture and emptied by
        /// ClearTextureBuffer.
        /// </summary>
        private Dictionary<string, Texture2D> iTextureMap;
        /// <summary>
        /// Maps a sprite name to its 1-based, row-major square number; it is not keyed by sheet, so
        /// a name resolves to the same square on any sheet.
        /// </summary>
        private Dictionary<string, uint> iNameToRectangleNo;

        private Game iGame;
        public Dictionary<string, SpriteSheetType> iSpriteSheetDefinition;

        private SolveLin.Services.GameServicesObjects iGSO;


        static TextureLibrary()
        {
            sLetterToGraphicsName = new Dictionary<string, string>();
            sLetterToGraphicsName.Add("D", "diamond");
            sLetterToGraphicsName.Add("E", "emerald");
            sLetterToGraphicsName.Add("G", "granite");
            sLetterToGraphicsName.Add("I", "ironore");
            sLetterToGraphicsName.Add("M", "marble");
            sLetterToGraphicsName.Add("P", "pumice");
            sLetterToGraphicsName.Add("R", "ruby");
            sLetterToGraphicsName.Add("S", "slate");
            sLetterToGraphicsName.Add("DOOR", "closeddoor");
            sLetterToGraphicsName.Add("DOOROPEN", "opendoor");
            sLetterToGraphicsName.Add("[", "left-platform");
            sLetterToGraphicsName.Add("=", "center-platform");
            sLetterToGraphicsName.Add("]", "right-platform");
            sLetterToGraphicsName.Add("SCTOR", "selector");
            sLetterToGraphicsName.Add("DYN", "dynamite");
            sLetterToGraphicsName.Add("BOMB", "bonusbomb");
            sLetterToGraphicsName.Add("MYSTERY", "mysterybonus");
            sLetterToGraphicsName.Add("BAG", "bag");
            sLetterToGraphicsName.Add("HAND", "hand");
            sLetterToGraphicsName.Add("V", "bottom-up-platform");
            sLetterToGraphicsName.Add("|", "center-up-platform");
            sLetterToGraphicsName.Add("^", "top-up-platform");
            sLetterToGraphicsName.Add("L", "left-up-platform");
            sLetterToGraphicsName.Add("/", "right-up-platform");
            sLetterToGraphicsName.Add("{", "left-down-platform");
            sLetterToGraphicsName.Add("}", "right-down-platform");
            sLetterToGraphicsName.Add("~", "middle-up-platform");
            sLetterToGraphicsName.Add("T", "middle-down-platform");
            

        }

        public TextureLibrary()
        {
            iTextureMap = new Dictionary<string, Texture2D>();
            iNameToRectangleNo = new Dictionary<string, uint>();

            iSpriteSheetDefinition = new Dictionary<string, SpriteSheetType>();

            // The game must already be stored in GameServicesObjects when the first instance is
            // created, because GetTexture loads through its content manager.
            iGame = SolveLin.Services.GameServicesObjects.GetInstance().Game;
            iGSO = SolveLin.Services.GameServicesObjects.GetInstance();
        }

        public Texture2D GetTexture(string aName)
        {
            Texture2D tTexture = null;

            if (iTextureMap.ContainsKey(aName))
            {
                tTexture = iTextureMap[aName];
            }
            else
            {
                tTexture = iGame.Content.Load<Texture2D>(aName);
                iTextureMap.Add(aName, tTexture);
            }
            return tTexture;
        }


        /// <summary>
        /// Adds or replaces the layout for a sheet name and returns its square count, so 8 by 4
        /// squares returns 32.
        /// </summary>
        public uint DefineSpriteSheet(string aSheetName, uint aXSquares, uint aYSquares, uint aPixelsPerSquare, uint aPartitionPixels)
        {
            SpriteSheetType type = new SpriteSheetType();

            type.iXSquares = aXSquares;
            type.iYSquares = aYSquares;
            type.iPixelsPerSquare = aPixelsPerSquare;
            type.iPartitionPixels = aPartitionPixels;
            if (iSpriteSheetDefinition.ContainsKey(aSheetName))
            {
                iSpriteSheetDefinition[aSheetName] = type;
            }
            else
            {
                iSpriteSheetDefinition.Add(aSheetName, type);
            }

            return aXSquares * aYSquares;
        }

        // to a specific rectangle on a specific sprite map
        public void MapNameToSquareNumber(uint aSquare, string aName)
        {
            // The first mapping of a name wins; a later call with the same name is ignored rather
            // than overwriting it.
            if (!iNameToRectangleNo.ContainsKey(aName))
            {
                iNameToRectangleNo.Add(aName, aSquare);
            }
        }

        /// <summary>
        /// Returns false with an empty rectangle when the name was never mapped, while a sheet name
        /// that was never defined makes the dictionary lookup in GetSquareNoRectangle throw.
        /// </summary>
        public bool GetRectangle(string aSheetName, string aName, out Rectangle aRect)
        {
            bool tReturn = false;
            aRect = new Rectangle();
            uint tSquareNo;
            if (iNameToRectangleNo.ContainsKey(aName))
            {
                tSquareNo = iNameToRectangleNo[aName];
                aRect = GetSquareNoRectangle(aSheetName, tSquareNo);
                tReturn = true;
            }
            return tReturn;
        }

        /// <summary>
        /// Square numbers start at 1 and run left to right, then down. With 4 squares per row,
        /// 32-pixel squares and 2-pixel partitions, square 6 is row 5/4+1 = 2 and column 6-4 = 2,
        /// giving x = y = 32 + 2*2 = 36 and the rectangle (36, 36, 32, 32).
        /// </summary>
        public Rectangle GetSquareNoRectangle(string aSheetName, uint aSquareNo)
        {
            // get the right sheet type 
            SpriteSheetType tSheet = iSpriteSheetDefinition[aSheetName];

            // row number required
            uint tRowNo = (aSquareNo - 1) / tSheet.iXSquares + 1;

            // column number
            uint tColNo = aSquareNo - ((tRowNo - 1) * tSheet.iXSquares);

            // Each earlier row adds one square height, and this row plus each earlier one adds one
            // partition, so square 1 starts at the partition width rather than at 0.
            uint tYasPixels = ((tRowNo - 1) * tSheet.iPixelsPerSquare) + ((tSheet.iPartitionPixels * tRowNo));
            uint tXasPixels = ((tColNo - 1) * tSheet.iPixelsPerSquare) + ((tSheet.iPartitionPixels * tColNo));
            return new Rectangle((int)tXasPixels, (int)tYasPixels, (int)tSheet.iPixelsPerSquare, (int)tSheet.iPixelsPerSquare);
        }

        public void ClearTextureBuffer()
        {
            // Only this cache is emptied, so the next GetTexture call for a name goes back to
            // Content.Load.
            iTextureMap.Clear();
        }

        public static TextureLibrary GetInstance()
        {
            // Holding the lock around the null check means concurrent first calls still create
            // only one instance.
            lock (typeof(TextureLibrary))
            {
                if (sTextureLibrary == null)
                {
                    sTextureLibrary = new TextureLibrary();
                }
            }
            return sTextureLibrary;
        }
    }
}

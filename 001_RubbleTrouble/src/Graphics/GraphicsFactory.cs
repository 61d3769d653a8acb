/*
 * Maps a level-layout token to a new grid object bound to the given level. Single characters
 * select rocks, jewels, platform pieces and the door, while whole words select bonus objects. Any
 * token not listed, such as the '.' and 'X' seen in the level layouts, yields null.
 */
using RubbleTrouble.Levels;

namespace RubbleTrouble.Graphics
{
    static class GraphicsFactory
    {
        /// <summary>
        /// Each call builds a new instance. String matching is exact and case-sensitive, so "d"
        /// returns null.
        /// </summary>
        public static GridObject CreateGridObject(string aLetter, Level aLevel)
        {
            // Stays null when no case matches, and that null is returned.
            GridObject lGroundObject = null;

            switch (aLetter)
            {
                case "D": lGroundObject = new Diamond(aLevel); break;
                case "E": lGroundObject = new Emerald(aLevel); break;
                case "G": lGroundObject = new Granite(aLevel); break;
                case "I": lGroundObject = new Ironore(aLevel); break;
                case "M": lGroundObject = new Marble(aLevel); break;
                case "P": lGroundObject = new Pumice(aLevel); break;
                case "R": lGroundObject = new Ruby(aLevel); break;
                case "S": lGroundObject = new Slate(aLevel); break;
                case "[": lGroundObject = new LeftPlatform(aLevel); break;
                case "]": lGroundObject = new RightPlatform(aLevel); break;
                case "=": lGroundObject = new CentrePlatform(aLevel); break;
                case "V": lGroundObject = new BottomUpPlatform(aLevel); break;
                case "^": lGroundObject = new TopUpPlatform(aLevel); break;
                case "|": lGroundObject = new CenterUpPlatform(aLevel); break;
                case "L": lGroundObject = new LeftUpPlatform(aLevel); break;
                case "/": lGroundObject = new RightUpPlatform(aLevel); break;
                case "Q": lGroundObject = new Door(aLevel); break;
                case "{": lGroundObject = new LeftDownPlatform(aLevel); break;
                case "}": lGroundObject = new RightDownPlatform(aLevel); break;
                case "~": lGroundObject = new MiddleUpPlatform(aLevel); break;
                case "T": lGroundObject = new MiddleDownPlatform(aLevel); break;
                // Bonus objects use multi-letter keys rather than a single layout character.
                case "DYN": lGroundObject = new BonusDynamite(aLevel); break;
                case "BAG": lGroundObject = new BonusBag(aLevel); break;
                case "BOMB": lGroundObject = new BonusBomb(aLevel); break;
                case "MYSTERY": lGroundObject = new MysteryBonus(aLevel); break;
            }

            return lGroundObject;
        }
    }
}

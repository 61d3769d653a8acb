/*
 * checks how TextureLibrary turns square numbers and names into pixel rectangles on sprite sheets
 * defined by a name, the count of squares across and down, a square size and a partition width;
 * each test builds its own library
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace RubbleTrouble.Tests
{
    public class TextureLibraryTests
    {
        // squares are numbered from 1, left to right then top to bottom, each one
        // partition line of pixels from its neighbours and from the sheet's edge
        [Fact]
        public void SquareNumbersMapToTheirRectanglesOnTheSheet()
        {
            TextureLibrary lLibrary = new TextureLibrary();
            // square n sits at column (n - 1) % 10, row (n - 1) / 10, each step 33 pixels after a
            // 1-pixel edge: square 11 is at (1, 34)
            lLibrary.DefineSpriteSheet("TestSheet", 10, 10, 32, 1);
            // 5 across, so square 13 is column 2, row 2, at 2 + 2 × 302 = 606 both ways
            lLibrary.DefineSpriteSheet("TestExplosionSheet", 5, 3, 300, 2);

            Assert.Equal(new Rectangle(1, 1, 32, 32), lLibrary.GetSquareNoRectangle("TestSheet", 1));
            Assert.Equal(new Rectangle(298, 1, 32, 32), lLibrary.GetSquareNoRectangle("TestSheet", 10));
            Assert.Equal(new Rectangle(1, 34, 32, 32), lLibrary.GetSquareNoRectangle("TestSheet", 11));
            Assert.Equal(new Rectangle(298, 298, 32, 32), lLibrary.GetSquareNoRectangle("TestSheet", 100));
            Assert.Equal(new Rectangle(606, 606, 300, 300), lLibrary.GetSquareNoRectangle("TestExplosionSheet", 13));
        }

        [Fact]
        public void NamedSquaresAreFoundAndUnknownNamesAreNot()
        {
            TextureLibrary lLibrary = new TextureLibrary();
            lLibrary.DefineSpriteSheet("TestSheet", 10, 10, 32, 1);
            // the name is mapped without a sheet; square 6 is column 5, at 1 + 5 × 33 = 166
            lLibrary.MapNameToSquareNumber(6, "test-diamond");

            Rectangle lRect;
            Assert.True(lLibrary.GetRectangle("TestSheet", "test-diamond", out lRect));
            Assert.Equal(new Rectangle(166, 1, 32, 32), lRect);
            // an unmapped name gives false
            Assert.False(lLibrary.GetRectangle("TestSheet", "no-such-square", out lRect));
        }
    }
}

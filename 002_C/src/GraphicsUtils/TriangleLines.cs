/*
 * Builds flat strips ("lines") between pairs of 3D points, each made of two triangles, and draws
 * them with a custom effect. Coloured and textured lines go into separate vertex and index
 * batches. Start resets the lists and sets the texture. Each Add call appends four vertices and
 * six indices and returns a line number counted per kind. End freezes the lists into arrays and
 * creates vertex declarations, and Draw renders those arrays using the camera and graphics device
 * from the services singleton. After End, ChangeColour and ChangeTexture edit the frozen vertex
 * arrays in place, so their edits appear on the next Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SolveLin.Services;
using SolveLin.Maths;

namespace SolveLin.Graphics
{
    /// <summary>
    /// Provides creation and drawing of a group of square lines
    /// Usage:
    ///     - Call the Start method on a Texture2D can be null
    ///     - Call the Add Triangle methods to add underlying mesh
    ///     - Call the end method after all triangle lines are added
    ///     - Call the changeColour or changeTexture to change the look of the line.
    /// </summary>
    public  class TriangleLines
    {
        public enum lineType { eColouredLine = 0, eTexturedLine=1};
        /// <summary>
        /// Each line owns exactly this many consecutive index entries, so line n's indices start at
        /// n * 6. ChangeColour and ChangeTexture rely on this value matching the six index Adds in
        /// each Add method.
        /// </summary>
        private const uint NumberOfIndicesPerLine = 6;
        private List<Int32> iColorIndices;
        private List<Int32> iTextureIndices;
        private List<TriangleLinesVertexPositionColor> iVertexColorPositions;
        private List<TriangleLinesVertexPositionTexture> iVertexTexturePositions;
        private TriangleLinesVertexPositionColor[] iVertexPositionColorArray;
        private TriangleLinesVertexPositionTexture[] iVertexPositionTextureArray;
        private Int32[] iIndicesColorArray;
        private Int32[] iIndicesTextureArray;
        /// <summary>
        /// End creates a declaration only when that kind of line has vertices. Start does not clear
        /// these fields.
        /// </summary>
        private VertexDeclaration iVertexDeclaration = null;
        private VertexDeclaration iVertexTextureDeclaration = null;
        private GameServicesObjects iGSO;
        private Texture2D iTexture;
        /// <summary>
        /// Line numbers handed out by the Add methods. Coloured and textured lines are counted
        /// separately, and Start resets both counters.
        /// </summary>
        private uint iNextColorLine;
        private uint iNextTextureLine;

        /// <summary>
        /// The services singleton is kept so that Draw can reach the game camera and the graphics
        /// device.
        /// </summary>
        public TriangleLines()
        {
            //check for game objects
            iGSO = GameServicesObjects.GetInstance();
        }

        /// <summary>
        /// Initializes list
        /// </summary>
        public void Start(Texture2D aTexture)
        {
            // Start must run before any Add call, because the Add methods append to these lists.
            // Calling Start again discards everything added since the last End.
            iVertexColorPositions = new List<TriangleLinesVertexPositionColor>();
            iColorIndices = new List<Int32>();
            iVertexTexturePositions = new List<TriangleLinesVertexPositionTexture>();
            iTextureIndices = new List<Int32>();
            iTexture = aTexture;
            iNextColorLine = 0;
            iNextTextureLine = 0;
        }

        /// <summary>
        /// Converts list to an array
        /// </summary>
        public void End()
        {
            // End must run before Draw, ChangeColour or ChangeTexture, because all three read
            // these arrays rather than the lists.
            iIndicesColorArray = iColorIndices.ToArray();
            iIndicesTextureArray = iTextureIndices.ToArray();
            iVertexPositionColorArray = iVertexColorPositions.ToArray();
            iVertexPositionTextureArray = iVertexTexturePositions.ToArray();
            if (iVertexPositionColorArray.Count() > 0)
            {
                iVertexDeclaration = new VertexDeclaration(TriangleLinesVertexPositionColor.iTriangleLinesVertexElements);
            }
            // Textured vertices added while the texture is null get no declaration. Draw skips
            // them under the same condition.
            if (iTexture!=null && iVertexPositionTextureArray.Count() > 0)
            {
                iVertexTextureDeclaration = new VertexDeclaration(TriangleLinesVertexPositionTexture.iTriangleLinesVertexElements);
            }

            // Only the vertex lists are released, so further Add calls need a new Start. The index
            // lists stay until Start replaces them.
            iVertexTexturePositions = null;
            iVertexColorPositions = null;
        }

        /// <summary>
        /// AddTriangleLine adds a coloured quad made of two triangles
        /// 
        /// Point2 _-'------_-'  Point3 
        ///       /|   /| 
        /// Point1 'x-_-' |------- Point 4
        ///       ||   | 
        ///       |'---|- 
        /// </summary>
        /// <param name="aPoint1"></param>
        /// <param name="aPoint2"></param>
        /// <param name="aThickNess"></param>
        /// <returns>Line Number</returns>
        public uint AddTriangleLine(Vector3 aPoint1, Vector3 aPoint2, Vector3 aUpVector,  Color aColor, float aThickNess)
        {
            
            //translate points to half thickness

            float HalfThickNess = aThickNess / 2;
            Vector3 direction = aPoint2 - aPoint1;
            direction.Normalize();

            // The side vector is perpendicular to both the line and aUpVector, and the strip is
            // widened along it. When the line runs parallel to aUpVector, the cross product is
            // zero and is left unnormalised, so all four corners fall on the line and the strip
            // has zero width.
            Vector3 sideVector = Vector3.Cross(direction, aUpVector);
            if (sideVector != Vector3.Zero)
            {
                sideVector.Normalize();
            }

            // Example: points (0,0,0) to (0,0,10), up (0,1,0), thickness 2. The direction is
            // (0,0,1) and the side vector is (-1,0,0). The corners are then (1,0,0), (1,0,10),
            // (-1,0,10) and (-1,0,0).
            Vector3 Point1Fix = aPoint1 - sideVector * HalfThickNess;
            Vector3 Point2Fix = aPoint2 - sideVector * HalfThickNess;
            Vector3 Point3Fix = aPoint2 + sideVector * HalfThickNess;
            Vector3 Point4Fix = aPoint1 + sideVector * HalfThickNess;

            // In the example, the edges are (0,0,10) and (-2,0,0). Their cross product normalises
            // to (0,-1,0), and negating it gives (0,1,0), which faces the same way as the up
            // vector.
            Vector3 normal = -Vector_utils.GetTriangleNormal(Point1Fix, Point2Fix, Point4Fix);

            // Indices are absolute positions in the coloured vertex list. For example, the second
            // line uses vertices 4 to 7.
            int point1 = iVertexColorPositions.Count();
            int point2 = point1 + 1;
            int point3 = point2 + 1;
            int point4 = point3 + 1;

            //add points to vertex position array
            iVertexColorPositions.Add(new TriangleLinesVertexPositionColor(Point1Fix, aColor, normal));
            iVertexColorPositions.Add(new TriangleLinesVertexPositionColor(Point2Fix, aColor, normal));
            iVertexColorPositions.Add(new TriangleLinesVertexPositionColor(Point3Fix, aColor, normal));
            iVertexColorPositions.Add(new TriangleLinesVertexPositionColor(Point4Fix, aColor, normal));

            //add points to indices
            iColorIndices.Add(point1);
            // The two triangles are (p1, p2, p4) and (p2, p3, p4), sharing the p2–p4 diagonal.
            // ChangeTexture finds the corners again by their offsets within this six-entry block.
            iColorIndices.Add(point2);
            iColorIndices.Add(point4);
            iColorIndices.Add(point2);
            iColorIndices.Add(point3);
            iColorIndices.Add(point4);

            // The counter is returned before it is incremented, so the first coloured line is 0.
            // This number is also the position of the line's index block.
            return iNextColorLine++;
        }

        /// <summary>
        /// AddTriangleTexturedLine adds a textured quad made of two triangles
        /// 
        /// Point2 _-'------_-'  Point3 
        ///       /|   /| 
        /// Point1 'x-_-' |------- Point 4
        ///       ||   | 
        ///       |'---|- 
        /// </summary>
        /// <param name="aPoint1"></param>
        /// <param name="aPoint2"></param>
        /// <param name="aThickNess"></param>
        /// <returns>Line Number</returns>
        public uint AddTriangleTexturedLine(Vector3 aPoint1, Vector3 aPoint2, Vector3 aUpVector, float aThickNess, Vector2 aTopLeftTextureCoord, Vector2 aBottomRightTextureCoord )
        {

            //translate points to half thickness

            float HalfThickNess = aThickNess / 2;
            Vector3 direction = aPoint2 - aPoint1;
            direction.Normalize();

            Vector3 sideVector = Vector3.Cross(direction, aUpVector);
            if (sideVector != Vector3.Zero)
            {
                sideVector.Normalize();
            }

            Vector3 Point1Fix = aPoint1 - sideVector * HalfThickNess;
            Vector3 Point2Fix = aPoint2 - sideVector * HalfThickNess;
            Vector3 Point3Fix = aPoint2 + sideVector * HalfThickNess;
            Vector3 Point4Fix = aPoint1 + sideVector * HalfThickNess;

            // Same corner and normal construction as the coloured version, applied to the textured
            // list.
            Vector3 normal = -Vector_utils.GetTriangleNormal(Point1Fix, Point2Fix, Point4Fix);

            int point1 = iVertexTexturePositions.Count();
            int point2 = point1 + 1;
            int point3 = point2 + 1;
            int point4 = point3 + 1;

            //add points to vertex position array
            iVertexTexturePositions.Add(new TriangleLinesVertexPositionTexture(Point1Fix, normal, aTopLeftTextureCoord));
            // Corners map to texture coordinates as follows: p1 top-left, p2 (right, top), p3
            // bottom-right, p4 (left, bottom). ChangeTexture reapplies exactly this mapping.
            iVertexTexturePositions.Add(new TriangleLinesVertexPositionTexture(Point2Fix, normal, new Vector2(aBottomRightTextureCoord.X, aTopLeftTextureCoord.Y)));
            iVertexTexturePositions.Add(new TriangleLinesVertexPositionTexture(Point3Fix, normal, aBottomRightTextureCoord));
            iVertexTexturePositions.Add( new TriangleLinesVertexPositionTexture(Point4Fix, normal, new Vector2(aTopLeftTextureCoord.X, aBottomRightTextureCoord.Y)));

            //add points to indices
            iTextureIndices.Add(point1);
            iTextureIndices.Add(point2);
            iTextureIndices.Add(point4);
            iTextureIndices.Add(point2);
            iTextureIndices.Add(point3);
            iTextureIndices.Add(point4);

            return iNextTextureLine++;
        }

        public void Draw(GameTime aGameTime, Effect aEffect)
        {
            int triangles;
            // Both passes set xViewProjection from the current camera on every call, so camera
            // moves apply without rebuilding the lines.
            if (iVertexPositionColorArray.Count() > 0)
            {
                
                aEffect.CurrentTechnique = aEffect.Techniques["Color"];
                aEffect.Parameters["xViewProjection"].SetValue(iGSO.GameCamera.View * iGSO.GameCamera.Projection);
                // Every three indices form one triangle in the list, so two lines (12 indices)
                // give 4 triangles.
                triangles = iIndicesColorArray.Count() / 3;

                //now render
                foreach (EffectPass pass in aEffect.CurrentTechnique.Passes)
                {

                    pass.Apply();

                    iGSO.Graphics.GraphicsDevice.DrawUserIndexedPrimitives<TriangleLinesVertexPositionColor>(
                        PrimitiveType.TriangleList, iVertexPositionColorArray, 0, iVertexPositionColorArray.Count(), iIndicesColorArray, 0, triangles, iVertexDeclaration);
                }
            }

            // The texture is bound through xTexture. Textured lines added without a texture are
            // stored but never drawn.
            if (iTexture != null && iVertexPositionTextureArray.Count() > 0)
            {

                aEffect.CurrentTechnique = aEffect.Techniques["Texture"];
                aEffect.Parameters["xTexture"].SetValue(iTexture);
                aEffect.Parameters["xViewProjection"].SetValue(iGSO.GameCamera.View * iGSO.GameCamera.Projection);
                triangles = iIndicesTextureArray.Count() / 3;

                //now render
                foreach (EffectPass pass in aEffect.CurrentTechnique.Passes)
                {

                    pass.Apply();

                    iGSO.Graphics.GraphicsDevice.DrawUserIndexedPrimitives<TriangleLinesVertexPositionTexture>(
                        PrimitiveType.TriangleList, iVertexPositionTextureArray, 0, iVertexPositionTextureArray.Count(), iIndicesTextureArray, 0, triangles, iVertexTextureDeclaration);
                }
            }
        }

        public void ChangeColour(uint aLineNumber, Color aColor)
        {
            if((aLineNumber*NumberOfIndicesPerLine) < iIndicesColorArray.Count())
            {
                uint startIndices = aLineNumber * NumberOfIndicesPerLine;
                uint EndIndices = startIndices + NumberOfIndicesPerLine;
                for (uint i = startIndices; i < EndIndices; i++)
                {
                    // Vertices p2 and p4 appear twice in the block and are written twice, so all
                    // four corners get the colour.
                    iVertexPositionColorArray[iIndicesColorArray[i]].iColor = aColor;
                }
            }
        }

        public void ChangeTexture(uint aLineNumber, Vector2 aTopLeftTextureCoord, Vector2 aBottomRightTextureCoord)
        {
            if ((aLineNumber * NumberOfIndicesPerLine) < iIndicesTextureArray.Count())
            {
                uint startIndices = aLineNumber * NumberOfIndicesPerLine;
                // Within a block the entries are ordered p1, p2, p4, p2, p3, p4. Offsets 0, 1, 4
                // and 2 therefore reach p1, p2, p3 and p4.
                uint Point1 = startIndices;
                uint Point2 = Point1 + 1;
                uint Point3 = startIndices + 4;
                uint Point4 = startIndices + 2;

                iVertexPositionTextureArray[iIndicesTextureArray[Point1]].iTextureCoord = aTopLeftTextureCoord;
                iVertexPositionTextureArray[iIndicesTextureArray[Point2]].iTextureCoord = new Vector2(aBottomRightTextureCoord.X , aTopLeftTextureCoord.Y);
                iVertexPositionTextureArray[iIndicesTextureArray[Point3]].iTextureCoord = aBottomRightTextureCoord;
                iVertexPositionTextureArray[iIndicesTextureArray[Point4]].iTextureCoord = new Vector2(aTopLeftTextureCoord.X, aBottomRightTextureCoord.Y );
                
            }
        }


        /// <summary>
        /// Structure for storing vertex information
        /// </summary>
        private struct TriangleLinesVertexPositionColor
        {
            public Vector3 iPosition;
            public Color iColor;
            public Vector3 iNormal;

            /// <summary>
            /// The offsets follow the field order: position at 0 (12 bytes), colour at 12 (4 bytes)
            /// and normal at 16. Reordering the fields requires changing these offsets.
            /// </summary>
            public static VertexElement[] iTriangleLinesVertexElements = new VertexElement[]
            {
                new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
                new VertexElement(sizeof(float)*3, VertexElementFormat.Color, VertexElementUsage.Color, 0),
                new VertexElement(sizeof(float)*3+4, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0)
            };
            public static int iSizeInBytes = sizeof(float) * 3 + 4 + sizeof(float) * 3;
            public TriangleLinesVertexPositionColor(Vector3 aPosition, Color aColor, Vector3 aNormal)
            {
                iPosition = aPosition;
                iColor = aColor;
                iNormal = aNormal;
            }

        }

        private struct TriangleLinesVertexPositionTexture
        {
            public Vector3 iPosition;
            public Vector3 iNormal;
            public Vector2 iTextureCoord;

            /// <summary>
            /// The offsets follow the field order: position at 0, normal at 12 and texture
            /// coordinate at 24, for 32 bytes in all.
            /// </summary>
            public static VertexElement[] iTriangleLinesVertexElements = new VertexElement[]
            {
                new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
                new VertexElement(sizeof(float)*3, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
                new VertexElement(sizeof(float)*3+sizeof(float)*3, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0),
            };
            public static int iSizeInBytes = sizeof(float) * 3 + sizeof(float) * 3 + 8;

            public TriangleLinesVertexPositionTexture(Vector3 aPosition, Vector3 aNormal,Vector2 aTextureCoord)
            {
                iPosition = aPosition;
                iNormal = aNormal;
                iTextureCoord = aTextureCoord;
            }
        }
    }
}

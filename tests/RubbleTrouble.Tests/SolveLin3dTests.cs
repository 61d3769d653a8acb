/*
 * checks the engine's spatial and geometry code against answers worked out here: an octree over a
 * wavy height field is queried by point, ray and sphere, and each result is compared with a
 * brute-force pass over every triangle. The ray-triangle and closest-point routines are run on one
 * fixed triangle. A triangle-line batch is read back through reflection. A world loaded from the
 * example's terrain is asked for heights, distances and crate collisions. The octree's data is
 * built once in a static constructor and shared by all three of its tests
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using SolveLin.Graphics;
using SolveLin.Maths;
using SolveLin.SpatialPartioning;
using Xunit;

namespace RubbleTrouble.Tests
{
    public class OctTreeTests
    {
        // a 12x12 height field of 288 triangles, x and z from -60 to 60, in leaves of at most 8 triangles;
        // the tree's model sits at sWorld (only the sphere query uses it)
        private static readonly Matrix sWorld = Matrix.CreateTranslation(100, 5, -30);
        private static Vector3[] sVertices;
        private static int[] sIndices;
        private static int[] sTriangles;
        private static OctTree sTree;

        static OctTreeTests()
        {
            // 13 x 13 grid points 10 units apart; height is 8 sin(0.7 i) + 5 cos(0.9 j), so it
            // stays within ±13, inside the y range of -15 to 15 that the point test samples
            sVertices = new Vector3[13 * 13];
            List<int> lIndices = new List<int>();
            for (int j = 0; j <= 12; ++j)
            {
                for (int i = 0; i <= 12; ++i)
                {
                    sVertices[j * 13 + i] = new Vector3(i * 10 - 60, 8 * (float)Math.Sin(i * 0.7) + 5 * (float)Math.Cos(j * 0.9), j * 10 - 60);
                    // only points with a neighbour in +x and +z start a cell, giving 12 x 12 cells
                    if (i < 12 && j < 12)
                    {
                        int lCorner = j * 13 + i;
                        // two triangles per cell from corner c, (c, c+1, c+13) and (c+1, c+14,
                        // c+13); cell 0 gives 0, 1, 13 and 1, 14, 13
                        lIndices.AddRange(new int[] { lCorner, lCorner + 1, lCorner + 13, lCorner + 1, lCorner + 14, lCorner + 13 });
                    }
                }
            }
            sIndices = lIndices.ToArray();
            // each entry is the offset of a triangle's first index, not its number: 288 triangles
            // give 0, 3, 6 ... 861, and every helper and check below uses these offsets as
            // triangle ids
            sTriangles = Enumerable.Range(0, sIndices.Length / 3).Select(t => t * 3).ToArray();
            sTree = new OctTree(8, 4, sWorld, ref sVertices, ref sIndices, ref sTriangles);
            // the tree is built here, once, before any test queries it
            sTree.ReCalculateTree();
        }

        /// <summary>
        /// aTriangle is an offset from sTriangles, so corner c is at sIndices[aTriangle + c];
        /// Corner(3, 0) is vertex 1
        /// </summary>
        private static Vector3 Corner(int aTriangle, int aCorner)
        {
            return sVertices[sIndices[aTriangle + aCorner]];
        }

        /// <summary>
        /// the triangle's axis-aligned box in the tree's own space, without sWorld; the brute-force
        /// checks compare against these boxes, not the exact triangle shapes
        /// </summary>
        private static BoundingBox Box(int aTriangle)
        {
            return BoundingBox.CreateFromPoints(new Vector3[] { Corner(aTriangle, 0), Corner(aTriangle, 1), Corner(aTriangle, 2) });
        }

        /// <summary>
        /// x and z are uniform in [-aXZ, aXZ), y in [aYMin, aYMax)
        /// </summary>
        private static Vector3 RandomVector(Random aRandom, float aXZ, float aYMin, float aYMax)
        {
            return new Vector3((float)(aRandom.NextDouble() * 2 - 1) * aXZ, aYMin + (float)aRandom.NextDouble() * (aYMax - aYMin), (float)(aRandom.NextDouble() * 2 - 1) * aXZ);
        }

        /// <summary>
        /// the brute-force answer: the smallest hit distance within [0, aMaxDistance] over
        /// aTriangles, or null if none; repeated triangles change nothing, as only the minimum
        /// counts
        /// </summary>
        private static float? NearestHit(Ray aRay, float aMaxDistance, IEnumerable<int> aTriangles)
        {
            float? lNearest = null;
            foreach (int t in aTriangles)
            {
                float lDistance, lU, lV;
                // culling is off, so back faces count too; hits behind the origin come back with a
                // negative distance and are dropped by the range check
                if (Intersection.RayTriangleIntersect(aRay.Position, aRay.Direction, Corner(t, 0), Corner(t, 1), Corner(t, 2), out lDistance, out lU, out lV, false)
                    && lDistance >= 0 && lDistance <= aMaxDistance)
                {
                    // the first hit has no earlier value, so it is compared with itself
                    lNearest = Math.Min(lNearest ?? lDistance, lDistance);
                }
            }
            return lNearest;
        }

        [Fact]
        public void TheLeafAtAPositionHoldsEveryTriangleWhoseBoxHoldsThePosition()
        {
            // fixed seeds give every run the same points, rays and spheres
            Random lRandom = new Random(1);
            List<int> lFound = new List<int>();
            OctTreeNode lNode = null;
            for (int k = 0; k < 500; ++k)
            {
                // the first 100 points are grid vertices, where several triangles' boxes touch;
                // the rest lie anywhere over the field's x and z and from y -15 to 15
                Vector3 lPoint = k < 100 ? sVertices[lRandom.Next(sVertices.Length)] : RandomVector(lRandom, 60, -15, 15);
                // cleared for each point so only this point's result is checked
                lFound.Clear();
                sTree.FindTrianglesAtPosition(lPoint, ref lFound, ref lNode);

                Assert.True(lNode.IsLeaf && lNode.BoundingBox.Contains(lPoint) != ContainmentType.Disjoint);
                // Assert.Subset takes the superset first: every triangle whose box holds the point
                // must be in lFound, which may hold more
                Assert.Subset(new HashSet<int>(lFound), new HashSet<int>(sTriangles.Where(t => Box(t).Contains(lPoint) != ContainmentType.Disjoint)));
            }

            // x 500 is far outside the field's -60 to 60, so no leaf is found and lNode comes back
            // null
            sTree.FindTrianglesAtPosition(new Vector3(500, 0, 0), ref lFound, ref lNode);
            Assert.Null(lNode);
        }

        [Fact]
        public void TheLeavesAlongARayHoldTheNearestTriangleItHits()
        {
            Random lRandom = new Random(2);
            int lHits = 0;
            for (int k = 0; k < 500; ++k)
            {
                // half straight down, as World3d.GetHeightAt asks, half any way
                Vector3 lDirection = Vector3.Normalize(k % 2 == 0 ? Vector3.Down : RandomVector(lRandom, 1, -1, 1));
                // origins from y 15 to 50 over x and z in ±70, so some start beyond the field's
                // edge at 60; random directions may point up and miss
                Ray lRay = new Ray(RandomVector(lRandom, 70, 15, 50), lDirection);
                // a max distance of 0 to 200, so some rays stop short of the terrain
                float lMaxDistance = (float)lRandom.NextDouble() * 200;

                DistanceIndicesMultiMap lNodes = new DistanceIndicesMultiMap();
                sTree.FindNodesIntersectingRay(lRay, lMaxDistance, ref lNodes);

                foreach (KeyValuePair<float, IndicesList> lEntry in lNodes)
                {
                    // each key is an entry distance: every node listed under it must be entered by
                    // the ray at exactly that distance
                    Assert.All(lEntry.Value, n => Assert.Equal(lEntry.Key, lRay.Intersects(n.BoundingBox)));
                }
                float? lNearest = NearestHit(lRay, lMaxDistance, sTriangles);
                // the returned nodes' triangles, overlaps included, must give the same nearest hit
                // as all triangles; a node set lacking the hit triangle would give a farther hit
                // or null
                Assert.Equal(lNearest, NearestHit(lRay, lMaxDistance, lNodes.Values.SelectMany(l => l).SelectMany(n => n.ContainedTriangles)));
                lHits += lNearest != null ? 1 : 0;
            }
            // keeps the equality above from passing only because both sides were null
            Assert.True(lHits > 150, "too few rays hit the terrain: " + lHits);
        }

        [Fact]
        public void TheTrianglesInASphereComeOnceEachInTheSpritesSpace()
        {
            Random lRandom = new Random(3);
            for (int k = 0; k < 300; ++k)
            {
                // the sphere is in the tree's model space, centre x and z in ±70, y in ±20, radius
                // 0 to 20
                BoundingSphere lSphere = new BoundingSphere(RandomVector(lRandom, 70, -20, 20), (float)lRandom.NextDouble() * 20);
                // a different rotation about Y (k radians) and offset for each sphere
                Matrix lSpriteWorld = Matrix.CreateRotationY(k) * Matrix.CreateTranslation(RandomVector(lRandom, 100, -10, 10));
                List<Vector3> lVertices = new List<Vector3>();
                // the vertices come back three per triangle in the sprite's space, that is, tree
                // space through sWorld and then the inverse of lSpriteWorld
                bool lAny = sTree.FindTriangleVerticesIntersectingSphere(lSphere, lSpriteWorld, ref lVertices);

                // back from the sprite's space to the tree's, then matched to the triangles
                Matrix lToTree = lSpriteWorld * Matrix.Invert(sWorld);
                List<int> lFound = new List<int>();
                for (int v = 0; v < lVertices.Count; v += 3)
                {
                    // XNA applies the left matrix first, so lToTree goes sprite space to world,
                    // then world to tree; Single demands exactly one triangle whose corners match
                    // in order within 1e-3
                    lFound.Add(sTriangles.Single(t => Enumerable.Range(0, 3).All(c => Vector3.Distance(Vector3.Transform(lVertices[v + c], lToTree), Corner(t, c)) < 1e-3f)));
                }
                // the box test again, with offsets in ascending order
                int[] lExpected = sTriangles.Where(t => Box(t).Intersects(lSphere)).ToArray();
                // the return value must be true exactly when some triangle's box meets the sphere
                Assert.Equal(lExpected.Length > 0, lAny);
                // sorted, the found list must equal the expected one, so each triangle comes
                // exactly once: a duplicate would lengthen the list
                Assert.Equal(lExpected, lFound.OrderBy(t => t));
            }
        }
    }

    public class IntersectionTests
    {
        // the triangle A (0, 0, 0), B (10, 0, 0), C (0, 0, 10) lies in y = 0 and its front face looks up
        private static readonly Vector3 sA = new Vector3(0, 0, 0);
        private static readonly Vector3 sB = new Vector3(10, 0, 0);
        private static readonly Vector3 sC = new Vector3(0, 0, 10);

        /// <summary>
        /// each hit passes through (2, 0, 3) = A + 0.2 (B - A) + 0.3 (C - A), hence u 0.2 and v 0.3
        /// in every row; the distance counts lengths of the direction and can be negative
        /// </summary>
        [Theory]
        [InlineData(2, 5, 3, 0, -1, 0, false, true, 5)]     // hit from above
        [InlineData(2, 5, 3, 0, -1, 0, true, true, 5)]      // front face kept when culling
        [InlineData(2, -5, 3, 0, 1, 0, false, true, 5)]     // back face
        [InlineData(2, -5, 3, 0, 1, 0, true, false, 0)]     // back face culled
        [InlineData(2, 10, 3, 0, -2, 0, false, true, 5)]    // distance in units of the direction
        [InlineData(2, -5, 3, 0, -1, 0, false, true, -5)]   // behind the origin
        [InlineData(8, 5, 8, 0, -1, 0, false, false, 0)]    // miss beyond BC
        [InlineData(-1, 5, 3, 0, -1, 0, false, false, 0)]   // miss beyond AC
        [InlineData(2, 5, -1, 0, -1, 0, false, false, 0)]   // miss beyond AB
        [InlineData(2, 1, 3, 1, 0, 0, false, false, 0)]     // parallel above
        [InlineData(-5, 0, 3, 1, 0, 0, false, false, 0)]    // parallel in the plane
        public void RayTriangleIntersectFindsHitsAndMisses(float aX, float aY, float aZ, float aDX, float aDY, float aDZ, bool aCull, bool aHit, float aDistance)
        {
            float lDistance, lU, lV;
            Assert.Equal(aHit, Intersection.RayTriangleIntersect(new Vector3(aX, aY, aZ), new Vector3(aDX, aDY, aDZ), sA, sB, sC, out lDistance, out lU, out lV, aCull));
            if (aHit)
            {
                Assert.Equal(aDistance, lDistance, 4);
                Assert.Equal(0.2f, lU, 4);
                Assert.Equal(0.3f, lV, 4);
            }
        }

        /// <summary>
        /// the answer is the point dropped onto y = 0 when that lies inside the triangle, else the
        /// nearest point of an edge or corner: (8, 2, 8) falls beyond BC, x + z = 10, and projects
        /// onto it at (5, 0, 5)
        /// </summary>
        [Theory]
        [InlineData(-3, 4, -2, 0, 0, 0)]    // vertex region of A
        [InlineData(13, 1, -1, 10, 0, 0)]   // vertex region of B
        [InlineData(-1, 2, 14, 0, 0, 10)]   // vertex region of C
        [InlineData(5, 3, -4, 5, 0, 0)]     // edge region of AB
        [InlineData(-4, 3, 5, 0, 0, 5)]     // edge region of AC
        [InlineData(8, 2, 8, 5, 0, 5)]      // edge region of BC
        [InlineData(2, 7, 3, 2, 0, 3)]      // face region
        public void ClosestPtPointTriangleFindsTheClosestPointInEachRegion(float aX, float aY, float aZ, float aEX, float aEY, float aEZ)
        {
            Vector3 lClosest = Intersection.ClosestPtPointTriangle(new Vector3(aX, aY, aZ), sA, sB, sC);
            Assert.True(Vector3.Distance(new Vector3(aEX, aEY, aEZ), lClosest) < 1e-4f, lClosest.ToString());
        }
    }

    public class TriangleLinesTests
    {
        /// <summary>
        /// reads a public or private instance field by name, so the test can check TriangleLines'
        /// internal arrays
        /// </summary>
        private static object Field(object aObject, string aName)
        {
            return aObject.GetType().GetField(aName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aObject);
        }

        private static T[] Fields<T>(object aLines, string aArray, string aName)
        {
            // reads the array field aArray, then field aName from each of its elements
            return ((Array)Field(aLines, aArray)).Cast<object>().Select(v => (T)Field(v, aName)).ToArray();
        }

        [Fact]
        public void AddTriangleLineMakesAQuadAcrossTheLineFacingUp()
        {
            TriangleLines lLines = new TriangleLines();
            lLines.Start(null);
            // AddTriangleLine returns each line's index, counting from 0
            Assert.Equal(0u, lLines.AddTriangleLine(new Vector3(0, 0, 0), new Vector3(10, 0, 0), Vector3.Up, Color.Green, 2));
            Assert.Equal(1u, lLines.AddTriangleLine(new Vector3(0, 5, 0), new Vector3(0, 5, -10), Vector3.Up, Color.Green, 4));
            lLines.End();
            lLines.ChangeColour(1, Color.Red);

            Vector3[] lPositions = Fields<Vector3>(lLines, "iVertexPositionColorArray", "iPosition");
            int[] lIndices = (int[])Field(lLines, "iIndicesColorArray");
            // each quad spreads half the width to each side, across both line and normal: width 2
            // along x gives z -1 to 1, width 4 along -z gives x -2 to 2; corners run start and end
            // on one side, then end and start on the other
            Assert.Equal(new Vector3[]
            {
                new Vector3(0, 0, -1), new Vector3(10, 0, -1), new Vector3(10, 0, 1), new Vector3(0, 0, 1),
                new Vector3(-2, 5, 0), new Vector3(-2, 5, -10), new Vector3(2, 5, -10), new Vector3(2, 5, 0)
            }, lPositions);
            // two triangles per quad, (0, 1, 3) and (1, 2, 3), offset by 4 for each line
            Assert.Equal(new int[] { 0, 1, 3, 1, 2, 3, 4, 5, 7, 5, 6, 7 }, lIndices);
            Assert.All(Fields<Vector3>(lLines, "iVertexPositionColorArray", "iNormal"), n => Assert.Equal(Vector3.Up, n));
            Assert.Equal(new Color[] { Color.Green, Color.Green, Color.Green, Color.Green, Color.Red, Color.Red, Color.Red, Color.Red },
                Fields<Color>(lLines, "iVertexPositionColorArray", "iColor"));

            // each triangle is clockwise seen from above, XNA's front face
            for (int i = 0; i < lIndices.Length; i += 3)
            {
                Vector3 lA = lPositions[lIndices[i]];
                Assert.True(Vector3.Cross(lPositions[lIndices[i + 1]] - lA, lPositions[lIndices[i + 2]] - lA).Y < 0);
            }
        }

        [Fact]
        public void TexturedLinesSpreadTheTextureRectangleOverTheQuad()
        {
            TriangleLines lLines = new TriangleLines();
            lLines.Start(null);
            lLines.AddTriangleTexturedLine(new Vector3(0, 0, 0), new Vector3(10, 0, 0), Vector3.Up, 2, new Vector2(0, 0), new Vector2(1, 0.5f));
            lLines.AddTriangleTexturedLine(new Vector3(0, 0, 5), new Vector3(10, 0, 5), Vector3.Up, 2, new Vector2(0, 0), new Vector2(1, 0.5f));
            lLines.End();
            lLines.ChangeTexture(1, new Vector2(0.5f, 0.5f), new Vector2(1, 1));

            Assert.Equal(new Vector2[]
            {
                new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 0.5f), new Vector2(0, 0.5f),
                new Vector2(0.5f, 0.5f), new Vector2(1, 0.5f), new Vector2(1, 1), new Vector2(0.5f, 1)
            }, Fields<Vector2>(lLines, "iVertexPositionTextureArray", "iTextureCoord"));
            Assert.Equal(new int[] { 0, 1, 3, 1, 2, 3, 4, 5, 7, 5, 6, 7 }, (int[])Field(lLines, "iIndicesTextureArray"));
        }
    }

    public class World3dTests
    {
        // the example's terrain (examples/SolveLin3dExample/Content/Terrain.obj): a plateau at height 12
        // for |x|, |z| <= 10, falling by 3 for each ring of 10 units out to 3 at its edge, |x| or |z| = 40
        [Fact]
        public void TheExampleWorldAnswersFromItsTerrain()
        {
            // the game's own engine objects load the example's models (built into this test's Content)
            GameHost.Invoke(() =>
            {
                World3d lWorld = new World3d("Terrain");
                lWorld.Initialize();

                // heights asked from above: 12 on the plateau, its corner included, then 10.5
                // halfway down the first ring at |z| 15, 7.5 at |x| 25 and 4.5 at |z| 35
                Assert.Equal(12, lWorld.GetHeightAt(new Vector3(0, 50, 0), 100), 3);
                Assert.Equal(12, lWorld.GetHeightAt(new Vector3(-10, 50, 10), 100), 3);
                Assert.Equal(10.5, lWorld.GetHeightAt(new Vector3(0, 20, -15), 100), 3);
                Assert.Equal(7.5, lWorld.GetHeightAt(new Vector3(-25, 50, 0), 100), 3);
                Assert.Equal(4.5, lWorld.GetHeightAt(new Vector3(0, 50, 35), 100), 3);
                Assert.Equal(0, lWorld.GetHeightAt(new Vector3(100, 50, 0), 100));   // off the terrain
                Assert.Equal(0, lWorld.GetHeightAt(new Vector3(0, 5, 0), 100));      // under it
                // down the slope at 45 degrees: it meets the slope from x -30 (height 6) to -20 (height 9) at x -35 / 1.3
                Assert.Equal((60 - 35 / 1.3) * Math.Sqrt(2), lWorld.GetTerrainDistance(new Vector3(-60, 40, 0), new Vector3(1, -1, 0), 200).Value, 3);

                // a cube of side 4 with a collision sphere of radius 2.5, standing on the plateau and above it
                Model3d lCrateModel = new Model3d("Crate");
                lCrateModel.CollisionSpheres.Add(new BoundingSphere(Vector3.Zero, 2.5f));
                lCrateModel.Initialize();
                Sprite3d lCrate = new Sprite3d(lCrateModel);
                float lDistanceToImpact;
                Vector3 lImpactVector;
                float lDepth;
                // tried at y 15, the sphere's bottom at 12.5 is half a unit over the plateau and
                // moving down it collides; tried at 30 it does not
                Assert.True(lWorld.CollidesWith(lCrate, new Vector3(0, 15, 0), Vector3.Down, out lDistanceToImpact, false));
                Assert.False(lWorld.CollidesWith(lCrate, new Vector3(0, 30, 0), Vector3.Down, out lDistanceToImpact, false));
                // the crate placed at height 20 and tried at 15: its sphere lies 0.5 below the plateau's nearest point
                lCrateModel.Position = new Vector3(0, 20, 0);
                Assert.True(lWorld.CollidesWith(lCrate, new Vector3(0, 15, 0), Vector3.Down, out lDistanceToImpact, false));
                Assert.Equal(0.5f, lDistanceToImpact, 3);
                lCrateModel.Position = Vector3.Zero;
                // at y 14 the sphere's bottom is at 11.5, sunk 0.5 into the plateau at 12, the
                // depth reported
                Assert.True(lWorld.RotationCollidesWith(lCrate, new Vector3(0, 14, 0), MathHelper.PiOver4, out lImpactVector, out lDepth));
                Assert.Equal(0.5f, lDepth, 3);
                Assert.True(Vector3.Distance(Vector3.Normalize(new Vector3(-1, 0, -1)), lImpactVector) < 1e-4f);
                // at 29 the sphere's bottom, 26.5, is far above the plateau
                Assert.False(lWorld.RotationCollidesWith(lCrate, new Vector3(0, 29, 0), MathHelper.PiOver4, out lImpactVector, out lDepth));

                // scaled to a size of 2, again and again: its bounding sphere keeps a radius of 1
                lCrateModel.ScaleModel(2);
                Assert.Equal(1, lCrateModel.MasterBoundingSphere.Radius, 3);
                // the second call gives the same radius, so ScaleModel sets a size rather than
                // multiplying the current one
                lCrateModel.ScaleModel(2);
                Assert.Equal(1, lCrateModel.MasterBoundingSphere.Radius, 3);
            });
        }
    }
}

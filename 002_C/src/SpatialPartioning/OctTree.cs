using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SolveLin.SpatialPartioning
{
    /// <summary>
    /// Octree over the triangles of an indexed triangle list, for finding the triangles
    /// near a point, along a ray or inside a sphere without testing every triangle.
    ///
    /// Space: the tree is built from the vertex array as given, that is in the model's own
    /// space, and every query (position, ray, sphere) must be given in that space. This keeps
    /// the tree consistent with World3d, which tests rays against the raw vertex array and
    /// draws the found triangles and node boxes with the model's world matrix. World3d builds
    /// the tree while its model sits at the origin unrotated, so there model space is world space.
    /// The world matrix is only used to carry vertices out of the tree's space
    /// (see FindTriangleVerticesIntersectingSphere).
    ///
    /// Usage:
    ///     - Construct with the model's arrays
    ///     - Call ReCalculateTree to build (and again whenever the arrays change)
    ///     - Query with FindTrianglesAtPosition, FindNodesIntersectingRay, FindTriangleVerticesIntersectingSphere
    /// </summary>
    public class OctTree
    {
        private int iMaxTrianglesPerNode;
        private int iMaxDepth;
        private Matrix iWorld;
        private Vector3[] iVertices;
        private int[] iIndices;
        private int[] iIndicesTriangles;
        private BoundingBox[] iTriangleBoxes;
        private OctTreeNode iRoot;

        /// <summary>
        /// Creates an empty tree over the given arrays; call ReCalculateTree to build it.
        /// </summary>
        /// <param name="aMaxTrianglesPerNode">a node holding more triangles than this is split</param>
        /// <param name="aMaxDepth">depth of the deepest nodes (the root is depth 0); nodes at this depth are never split</param>
        /// <param name="aWorld">world matrix of the model the arrays belong to</param>
        /// <param name="aVertices">vertex positions, in model space</param>
        /// <param name="aIndices">triangle list indices into aVertices, three per triangle</param>
        /// <param name="aIndicesTriangles">the start index in aIndices of each triangle (0, 3, 6, ...)</param>
        public OctTree(int aMaxTrianglesPerNode, int aMaxDepth, Matrix aWorld, ref Vector3[] aVertices, ref int[] aIndices, ref int[] aIndicesTriangles)
        {
            iMaxTrianglesPerNode = aMaxTrianglesPerNode;
            iMaxDepth = aMaxDepth;
            iWorld = aWorld;
            iVertices = aVertices;
            iIndices = aIndices;
            iIndicesTriangles = aIndicesTriangles;
            iRoot = null;
        }

        /// <summary>
        /// The root node, null until ReCalculateTree is called.
        /// </summary>
        public OctTreeNode Root
        {
            get { return iRoot; }
        }

        /// <summary>
        /// Builds the tree: the root is the cube, centred on the triangles' bounds, whose side is
        /// their largest extent (so flat meshes still get a solid box); a node holding more than
        /// the maximum number of triangles, above the maximum depth, is split into its eight
        /// octants, and each triangle goes into every octant its bounding box overlaps.
        /// Leaves hold the triangles.
        /// </summary>
        public void ReCalculateTree()
        {
            int lTriangleCount = iIndicesTriangles.Length;
            iTriangleBoxes = new BoundingBox[iIndices.Length / 3];
            List<int> lTriangles = new List<int>(lTriangleCount);

            Vector3 lMin = new Vector3(float.MaxValue);
            Vector3 lMax = new Vector3(float.MinValue);
            foreach (int lStart in iIndicesTriangles)
            {
                Vector3 lP1 = iVertices[iIndices[lStart]];
                Vector3 lP2 = iVertices[iIndices[lStart + 1]];
                Vector3 lP3 = iVertices[iIndices[lStart + 2]];

                BoundingBox lBox = new BoundingBox(
                    Vector3.Min(Vector3.Min(lP1, lP2), lP3),
                    Vector3.Max(Vector3.Max(lP1, lP2), lP3));
                iTriangleBoxes[lStart / 3] = lBox;
                lTriangles.Add(lStart);

                lMin = Vector3.Min(lMin, lBox.Min);
                lMax = Vector3.Max(lMax, lBox.Max);
            }

            BoundingBox lRootBox = new BoundingBox(Vector3.Zero, Vector3.Zero);
            if (lTriangleCount > 0)
            {
                Vector3 lCentre = (lMin + lMax) * 0.5f;
                Vector3 lExtent = (lMax - lMin) * 0.5f;
                Vector3 lHalfSide = new Vector3(Math.Max(Math.Max(lExtent.X, lExtent.Y), lExtent.Z));
                lRootBox = new BoundingBox(
                    Vector3.Min(lCentre - lHalfSide, lMin),
                    Vector3.Max(lCentre + lHalfSide, lMax));
            }

            iRoot = new OctTreeNode(lRootBox, 0);
            BuildNode(iRoot, lTriangles);
        }

        /// <summary>
        /// Finds the leaf whose box contains aPosition (the first of them when it lies on a shared face).
        /// </summary>
        /// <param name="aPosition">point, in the tree's (model) space</param>
        /// <param name="aIndices">receives the start indices of the leaf's triangles</param>
        /// <param name="aNode">receives the leaf, or null when aPosition is outside the tree</param>
        public void FindTrianglesAtPosition(Vector3 aPosition, ref List<int> aIndices, ref OctTreeNode aNode)
        {
            aNode = null;
            if (iRoot == null || iRoot.BoundingBox.Contains(aPosition) == ContainmentType.Disjoint)
            {
                return;
            }

            OctTreeNode lNode = iRoot;
            while (!lNode.IsLeaf)
            {
                OctTreeNode lNext = null;
                foreach (OctTreeNode lChild in lNode.Children)
                {
                    if (lChild.BoundingBox.Contains(aPosition) != ContainmentType.Disjoint)
                    {
                        lNext = lChild;
                        break;
                    }
                }
                lNode = lNext;
            }

            aIndices.AddRange(lNode.ContainedTriangles);
            aNode = lNode;
        }

        /// <summary>
        /// Finds every leaf whose box aRay enters within aMaxDistance, keyed by the distance at
        /// which the ray enters it (0 for the leaves holding the ray's origin).
        /// </summary>
        /// <param name="aRay">ray, in the tree's (model) space</param>
        /// <param name="aMaxDistance">farthest distance along the ray to look, in units of aRay.Direction</param>
        /// <param name="aResult">receives the leaves, nearest first</param>
        public void FindNodesIntersectingRay(Ray aRay, float aMaxDistance, ref DistanceIndicesMultiMap aResult)
        {
            if (iRoot != null)
            {
                FindNodesIntersectingRay(iRoot, aRay, aMaxDistance, aResult);
            }
        }

        /// <summary>
        /// Finds the triangles, in the leaves aSphere touches, whose bounding box aSphere touches,
        /// and adds their three vertices (each triangle once) to aVerts, carried into the local
        /// space of the sprite whose world matrix is aSpriteWorld: the vertices are taken from the
        /// tree's space to world space by the tree's world matrix, then into the sprite's space by
        /// the inverse of aSpriteWorld, where they can be compared with the sprite model's collision spheres.
        /// </summary>
        /// <param name="aSphere">sphere, in the tree's (model) space</param>
        /// <param name="aSpriteWorld">world matrix of the sprite the vertices are wanted for</param>
        /// <param name="aVerts">receives three vertices per triangle found</param>
        /// <returns>true when any triangle was found</returns>
        public bool FindTriangleVerticesIntersectingSphere(BoundingSphere aSphere, Matrix aSpriteWorld, ref List<Vector3> aVerts)
        {
            HashSet<int> lFound = new HashSet<int>();
            if (iRoot != null)
            {
                Matrix lToSprite = iWorld * Matrix.Invert(aSpriteWorld);
                FindTriangleVerticesIntersectingSphere(iRoot, aSphere, lToSprite, lFound, aVerts);
            }
            return lFound.Count > 0;
        }

        private void BuildNode(OctTreeNode aNode, List<int> aTriangles)
        {
            if (aTriangles.Count > iMaxTrianglesPerNode && aNode.Depth < iMaxDepth)
            {
                aNode.Split();
                foreach (OctTreeNode lChild in aNode.Children)
                {
                    List<int> lChildTriangles = new List<int>();
                    foreach (int lTriangle in aTriangles)
                    {
                        if (lChild.BoundingBox.Intersects(iTriangleBoxes[lTriangle / 3]))
                        {
                            lChildTriangles.Add(lTriangle);
                        }
                    }
                    BuildNode(lChild, lChildTriangles);
                }
            }
            else
            {
                aNode.ContainedTriangles.AddRange(aTriangles);
            }
        }

        private void FindNodesIntersectingRay(OctTreeNode aNode, Ray aRay, float aMaxDistance, DistanceIndicesMultiMap aResult)
        {
            float? lDistance = aRay.Intersects(aNode.BoundingBox);
            if (lDistance == null || lDistance.Value > aMaxDistance)
            {
                return;
            }

            if (aNode.IsLeaf)
            {
                aResult.Add(lDistance.Value, aNode);
            }
            else
            {
                foreach (OctTreeNode lChild in aNode.Children)
                {
                    FindNodesIntersectingRay(lChild, aRay, aMaxDistance, aResult);
                }
            }
        }

        private void FindTriangleVerticesIntersectingSphere(OctTreeNode aNode, BoundingSphere aSphere, Matrix aToSprite, HashSet<int> aFound, List<Vector3> aVerts)
        {
            if (!aNode.BoundingBox.Intersects(aSphere))
            {
                return;
            }

            if (aNode.IsLeaf)
            {
                foreach (int lTriangle in aNode.ContainedTriangles)
                {
                    if (!aFound.Contains(lTriangle) && iTriangleBoxes[lTriangle / 3].Intersects(aSphere))
                    {
                        aFound.Add(lTriangle);
                        aVerts.Add(Vector3.Transform(iVertices[iIndices[lTriangle]], aToSprite));
                        aVerts.Add(Vector3.Transform(iVertices[iIndices[lTriangle + 1]], aToSprite));
                        aVerts.Add(Vector3.Transform(iVertices[iIndices[lTriangle + 2]], aToSprite));
                    }
                }
            }
            else
            {
                foreach (OctTreeNode lChild in aNode.Children)
                {
                    FindTriangleVerticesIntersectingSphere(lChild, aSphere, aToSprite, aFound, aVerts);
                }
            }
        }
    }
}

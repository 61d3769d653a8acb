using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace SolveLin.Pipeline
{
    /// <summary>
    /// The engine's model processor: the standard model processing, plus the model's triangles
    /// in Model.Tag for Model3d, World3d and OctTree, as a Dictionary of string to object with
    ///     "vertices"         Vector3[] the vertex positions, in model space
    ///     "indices"          int[]     triangle list indices into "vertices", three per triangle
    ///     "indicestriangles" int[]     the start index in "indices" of each triangle (0, 3, 6, ...)
    /// </summary>
    [ContentProcessor(DisplayName = "Model - SolveLin")]
    public class SolveLinModelProcessor : ModelProcessor
    {
        public override ModelContent Process(NodeContent aInput, ContentProcessorContext aContext)
        {
            // The base processing runs first so the model keeps its standard meshes, materials and
            // bones; the tag is added on top and never replaces them.
            ModelContent lModel = base.Process(aInput, aContext);

            List<Vector3> lVertices = new List<Vector3>();
            List<int> lIndices = new List<int>();
            AddMeshes(aInput, lVertices, lIndices);

            // Integer division drops any trailing indices that do not make a whole triangle; 9
            // indices give 3 triangles starting at 0, 3 and 6.
            int[] lTriangles = new int[lIndices.Count / 3];
            for (int i = 0; i < lTriangles.Length; ++i)
            {
                lTriangles[i] = i * 3;
            }

            Dictionary<string, object> lTag = new Dictionary<string, object>();
            lTag.Add("vertices", lVertices.ToArray());
            lTag.Add("indices", lIndices.ToArray());
            lTag.Add("indicestriangles", lTriangles);
            lModel.Tag = lTag;
            return lModel;
        }

        /// <summary>
        /// Adds the vertex positions of every geometry batch of aNode and its children, carried
        /// to model space by their mesh's absolute transform, and their indices, offset by the
        /// number of vertices added before them.
        /// </summary>
        private static void AddMeshes(NodeContent aNode, List<Vector3> aVertices, List<int> aIndices)
        {
            MeshContent lMesh = aNode as MeshContent;
            if (lMesh != null)
            {
                Matrix lTransform = lMesh.AbsoluteTransform;
                foreach (GeometryContent lGeometry in lMesh.Geometry)
                {
                    // Each batch's indices start at zero, so they are shifted by the vertex count
                    // before the batch; after 4 vertices, a batch's index 0 is stored as 4.
                    int lOffset = aVertices.Count;
                    foreach (Vector3 lPosition in lGeometry.Vertices.Positions)
                    {
                        // Positions are carried to model space here, so users of the tag need no
                        // bone transforms.
                        aVertices.Add(Vector3.Transform(lPosition, lTransform));
                    }
                    foreach (int lIndex in lGeometry.Indices)
                    {
                        aIndices.Add(lIndex + lOffset);
                    }
                }
            }

            // Children come after the node itself, depth first, which fixes the order of the
            // vertices in the tag.
            foreach (NodeContent lChild in aNode.Children)
            {
                AddMeshes(lChild, aVertices, aIndices);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace SolveLin.Pipeline
{
    /// <summary>
    /// Imports a Wavefront .obj mesh without the content builder's Assimp library, whose
    /// linux-arm64 build needs a newer C library than Debian 12 has.
    /// Reads positions ("v x y z"), normals ("vn x y z") and faces whose corners name both
    /// ("f v//vn ..." or "f v/vt/vn ..."); a face of more than three corners becomes a fan of
    /// triangles. Faces are counter-clockwise seen from the front, as .obj files have them;
    /// they are turned clockwise, XNA's front faces. Anything else in the file is skipped.
    /// </summary>
    [ContentImporter(".obj", DisplayName = "Obj - SolveLin", DefaultProcessor = "SolveLinModelProcessor")]
    public class SolveLinObjImporter : ContentImporter<NodeContent>
    {
        public override NodeContent Import(string aFilename, ContentImporterContext aContext)
        {
            MeshBuilder lBuilder = MeshBuilder.StartMesh(Path.GetFileNameWithoutExtension(aFilename));
            // This turns the .obj counter-clockwise corners into XNA's clockwise front faces.
            lBuilder.SwapWindingOrder = true;
            lBuilder.SetMaterial(new BasicMaterialContent());
            // Every triangle vertex takes the channel value set last before it, so each corner
            // sets its normal just before it is added.
            int lNormalChannel = lBuilder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal());
            // Normals form their own 1-based list in .obj, which the faces index into, so they are
            // kept apart from the positions.
            List<Vector3> lNormals = new List<Vector3>();

            foreach (string lLine in File.ReadAllLines(aFilename))
            {
                // Splitting on spaces and tabs with empty entries removed handles runs of
                // whitespace; a blank line yields no words and is skipped.
                string[] lWords = lLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (lWords.Length == 0)
                {
                    continue;
                }

                switch (lWords[0])
                {
                    case "v":
                        lBuilder.CreatePosition(ReadVector(lWords));
                        break;
                    case "vn":
                        lNormals.Add(ReadVector(lWords));
                        break;
                    case "f":
                        // a face whose corners name no normal is skipped
                        if (lWords[1].Split('/').Length < 3)
                        {
                            break;
                        }
                        // A fan around the first corner: a quad 1 2 3 4 gives (1,2,3) and (1,3,4),
                        // and a face of n corners gives n-2 triangles.
                        for (int i = 3; i < lWords.Length; ++i)
                        {
                            AddCorner(lBuilder, lNormalChannel, lNormals, lWords[1]);
                            AddCorner(lBuilder, lNormalChannel, lNormals, lWords[i - 1]);
                            AddCorner(lBuilder, lNormalChannel, lNormals, lWords[i]);
                        }
                        break;
                }
            }

            MeshContent lMesh = lBuilder.FinishMesh();
            lMesh.Identity = new ContentIdentity(aFilename);
            return lMesh;
        }

        private static Vector3 ReadVector(string[] aWords)
        {
            // Invariant culture makes a decimal point parse the same under any locale; words after
            // the third number are ignored.
            return new Vector3(
                float.Parse(aWords[1], CultureInfo.InvariantCulture),
                float.Parse(aWords[2], CultureInfo.InvariantCulture),
                float.Parse(aWords[3], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Adds one corner of a face: its position and normal, named by their 1-based numbers.
        /// </summary>
        private static void AddCorner(MeshBuilder aBuilder, int aNormalChannel, List<Vector3> aNormals, string aCorner)
        {
            // In both v//vn and v/vt/vn the third part is the normal number; the texture number is
            // not read.
            string[] lNumbers = aCorner.Split('/');
            // Numbers are 1-based, so 1 names the first normal read.
            aBuilder.SetVertexChannelData(aNormalChannel, aNormals[int.Parse(lNumbers[2]) - 1]);
            // The position number follows the order of the CreatePosition calls, which is the
            // file's order of v lines.
            aBuilder.AddTriangleVertex(int.Parse(lNumbers[0]) - 1);
        }
    }
}

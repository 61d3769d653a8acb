/*
 * Turns a bounding sphere by a matrix: the center goes through the full matrix, and the radius
 * grows by the largest axis scale, so (1, 2, 3) makes radius 1 into 3.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolveLin.Maths
{
    public static class Transforms
    {
        public static BoundingSphere TransformBoundingSphere(BoundingSphere aBoundingSphere, Matrix aTransformMatrix)
        {
            Vector3 scale, translation;
            Quaternion rotation;

            aTransformMatrix.Decompose(out scale, out rotation, out translation); // translation, rotation and scale
            float maxScale = Math.Max(Math.Max(scale.X, scale.Y), scale.Z);

            BoundingSphere result = new BoundingSphere(
                    Vector3.Transform(aBoundingSphere.Center, aTransformMatrix),
                    aBoundingSphere.Radius * maxScale);

            return result;
        }
    }
}

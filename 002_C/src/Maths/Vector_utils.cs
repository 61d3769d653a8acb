using Microsoft.Xna.Framework;
using System;


namespace SolveLin.Maths
{
    public static class Vector_utils
    {
        /// <summary>
        /// Creates a new rotation vector around the Y axis
        /// </summary>
        /// <param name="aCurrentVector">vector to transform</param>
        /// <param name="aNewLength">Length of new vector</param>
        /// <param name="aRotationY">angle of transformation in radians</param>
        /// <returns></returns>
        public static Vector3 CreateNewVectorY(Vector3 aCurrentVector, float aNewLength, float aRotationY)
        {
            // aCurrentVector is a copy, so normalizing leaves the caller's vector unchanged.
            // Rotation keeps unit length, so the result has length aNewLength. Example: (2,0,0)
            // with length 5 and angle pi/2 gives (0,0,-5).
            aCurrentVector.Normalize();
            return Vector3.Transform(aCurrentVector, Matrix.CreateRotationY(aRotationY)) * aNewLength;
        }

        /// <summary>
        /// Rotates the point around origin point around a transform
        /// </summary>
        /// <param name="aPoint">point to be rotated around origin point</param>
        /// <param name="aOriginPoint">point to rotated the original point about</param>
        /// <param name="aRotationAxis">a line through the origin point to rotate points around (general unit vector)</param>
        /// <param name="aRadiansToRotate">Angle to rotate the point around the origin point</param>
        /// <returns></returns>
        public static Vector3 RotateAroundPoint(Vector3 aPoint, Vector3 aOriginPoint, Vector3 aRotationAxis, float aRadiansToRotate)
        {
            // Shifts the point so the origin point sits at zero, rotates, then shifts back.
            // Example: (2,0,0) about (1,0,0) on the Y axis by pi gives (0,0,0).
            Vector3 temp = aPoint - aOriginPoint;
            // aRotationAxis must be unit length, as the axis-angle matrix expects.
            Vector3 transformPos = Vector3.Transform(temp, Matrix.CreateFromAxisAngle(aRotationAxis, aRadiansToRotate));
            transformPos += aOriginPoint;
            return transformPos;
        }

        /// <summary>
        /// The sign follows point order: (0,0,0), (1,0,0), (0,1,0) give (0,0,1), and swapping the
        /// last two gives (0,0,-1).
        /// </summary>
        public static Vector3 GetTriangleNormal(Vector3 aPoint1, Vector3 aPoint2, Vector3 aPoint3)
        {
            Vector3 result;
            Vector3 edge1 = aPoint2 - aPoint1;
            Vector3 edge2 = aPoint3 - aPoint1;
            result = Vector3.Cross(edge1, edge2);
            result.Normalize();

            return result;
        }
    }
}

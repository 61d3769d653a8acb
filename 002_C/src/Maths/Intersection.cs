using System;
using Microsoft.Xna.Framework;

namespace SolveLin.Maths
{
    /// <summary>
    /// Intersection and distance tests between rays, points and triangles.
    /// </summary>
    public static class Intersection
    {
        // relative tolerance under which a ray counts as parallel to a triangle's plane
        private const float ParallelTolerance = 1e-6f;

        /// <summary>
        /// Intersects the line through aOrigin along aDir with the triangle aP1, aP2, aP3
        /// (Moller-Trumbore). The hit point is aOrigin + aDist * aDir
        /// = (1 - aU - aV) * aP1 + aU * aP2 + aV * aP3.
        /// aDist may be negative (hit behind the origin): the caller decides whether to keep it.
        /// Front faces follow the XNA convention (CullMode.CullCounterClockwiseFace):
        /// a face is front facing when its vertices appear clockwise from the ray origin,
        /// that is when its normal Cross(aP3 - aP1, aP2 - aP1) points back at the origin.
        /// </summary>
        /// <param name="aOrigin">start of the ray</param>
        /// <param name="aDir">direction of the ray (need not be unit length; aDist is measured in its units)</param>
        /// <param name="aP1">first vertex of the triangle</param>
        /// <param name="aP2">second vertex of the triangle</param>
        /// <param name="aP3">third vertex of the triangle</param>
        /// <param name="aDist">distance along aDir to the hit</param>
        /// <param name="aU">barycentric weight of aP2 at the hit</param>
        /// <param name="aV">barycentric weight of aP3 at the hit</param>
        /// <param name="aCullBackFaces">true to ignore hits on back faces</param>
        /// <returns>true when the line crosses the triangle; false when it misses, runs parallel
        /// to the triangle's plane, or meets a back face while culling</returns>
        public static bool RayTriangleIntersect(Vector3 aOrigin, Vector3 aDir, Vector3 aP1, Vector3 aP2, Vector3 aP3, out float aDist, out float aU, out float aV, bool aCullBackFaces)
        {
            aDist = 0.0f;
            aU = 0.0f;
            aV = 0.0f;

            Vector3 lEdge1 = aP2 - aP1;
            Vector3 lEdge2 = aP3 - aP1;

            // lDet = -Dot(aDir, Cross(lEdge1, lEdge2)): negative when the front face looks at the origin
            Vector3 lPVec = Vector3.Cross(aDir, lEdge2);
            float lDet = Vector3.Dot(lEdge1, lPVec);
            float lTolerance = ParallelTolerance * lEdge1.Length() * lEdge2.Length() * aDir.Length();

            if (aCullBackFaces)
            {
                if (lDet >= -lTolerance)
                {
                    return false;
                }
            }
            else if (Math.Abs(lDet) <= lTolerance)
            {
                return false;
            }

            float lInvDet = 1.0f / lDet;
            Vector3 lTVec = aOrigin - aP1;

            aU = Vector3.Dot(lTVec, lPVec) * lInvDet;
            if (aU < 0.0f || aU > 1.0f)
            {
                return false;
            }

            Vector3 lQVec = Vector3.Cross(lTVec, lEdge1);
            aV = Vector3.Dot(aDir, lQVec) * lInvDet;
            if (aV < 0.0f || aU + aV > 1.0f)
            {
                return false;
            }

            aDist = Vector3.Dot(lEdge2, lQVec) * lInvDet;
            return true;
        }

        /// <summary>
        /// Returns the point of the triangle aA, aB, aC closest to aP, by finding which
        /// Voronoi region of the triangle (a vertex, an edge or the face) holds aP.
        /// </summary>
        /// <param name="aP">point to project</param>
        /// <param name="aA">first vertex of the triangle</param>
        /// <param name="aB">second vertex of the triangle</param>
        /// <param name="aC">third vertex of the triangle</param>
        /// <returns>closest point on the triangle</returns>
        public static Vector3 ClosestPtPointTriangle(Vector3 aP, Vector3 aA, Vector3 aB, Vector3 aC)
        {
            Vector3 lAB = aB - aA;
            Vector3 lAC = aC - aA;

            // Vertex region of A
            Vector3 lAP = aP - aA;
            float lD1 = Vector3.Dot(lAB, lAP);
            float lD2 = Vector3.Dot(lAC, lAP);
            if (lD1 <= 0.0f && lD2 <= 0.0f)
            {
                return aA;
            }

            // Vertex region of B
            Vector3 lBP = aP - aB;
            float lD3 = Vector3.Dot(lAB, lBP);
            float lD4 = Vector3.Dot(lAC, lBP);
            if (lD3 >= 0.0f && lD4 <= lD3)
            {
                return aB;
            }

            // Edge region of AB
            float lVC = lD1 * lD4 - lD3 * lD2;
            if (lVC <= 0.0f && lD1 >= 0.0f && lD3 <= 0.0f)
            {
                float lT = lD1 / (lD1 - lD3);
                return aA + lT * lAB;
            }

            // Vertex region of C
            Vector3 lCP = aP - aC;
            float lD5 = Vector3.Dot(lAB, lCP);
            float lD6 = Vector3.Dot(lAC, lCP);
            if (lD6 >= 0.0f && lD5 <= lD6)
            {
                return aC;
            }

            // Edge region of AC
            float lVB = lD5 * lD2 - lD1 * lD6;
            if (lVB <= 0.0f && lD2 >= 0.0f && lD6 <= 0.0f)
            {
                float lT = lD2 / (lD2 - lD6);
                return aA + lT * lAC;
            }

            // Edge region of BC
            float lVA = lD3 * lD6 - lD5 * lD4;
            if (lVA <= 0.0f && (lD4 - lD3) >= 0.0f && (lD5 - lD6) >= 0.0f)
            {
                float lT = (lD4 - lD3) / ((lD4 - lD3) + (lD5 - lD6));
                return aB + lT * (aC - aB);
            }

            // Face region: barycentric coordinates (1 - lV - lW, lV, lW)
            float lDenom = 1.0f / (lVA + lVB + lVC);
            float lV = lVB * lDenom;
            float lW = lVC * lDenom;
            return aA + lAB * lV + lAC * lW;
        }
    }
}

/*
 * Holds a world model and an OctTree built over its triangles, and answers terrain queries against
 * them. Height and ray-distance queries cast a ray, ask the octree for the nodes it crosses, then
 * test each triangle in those nodes, first with a bounding box and then exactly. Sprite collision
 * queries ask the octree for triangles near a sphere and compare them with the sprite's collision
 * spheres. Draw renders the model and, in debug mode, draws in wireframe the triangles found at
 * DebugPosition together with their octree node's box. LoadContent has to run before any query,
 * because it creates the model and the octree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Maths;
using SolveLin.SpatialPartioning;
using SolveLin.Services;

namespace SolveLin.Graphics
{
    public class World3d : DrawableGameComponent
    {
        private Vector3 iDebugPosition = new Vector3(0,0,0);
        /// <summary>
        /// Points down the Y axis with a magnitude of 0.1.
        /// </summary>
        private Vector3 iGravity = new Vector3(0,-0.1f,0);

        private bool iDebugMode;
        private Model3d iModel;
        private string iModelName;
        private OctTree iOctTree;
        private GameServicesObjects iGso;
        /// <summary>
        /// Created once and reused for every debug draw; culling is off so triangles show from both
        /// sides.
        /// </summary>
        private RasterizerState iWireFrameState = new RasterizerState { CullMode = CullMode.None, FillMode = FillMode.WireFrame };

        public Vector3 Gravity
        {
            get { return iGravity; }
            set { iGravity = value; }
        }

        public bool DebugMode
        {
            get { return iDebugMode; }
            set { iDebugMode = value; }
        }
        public Vector3 DebugPosition
        {
            get { return iDebugPosition; }
            set { iDebugPosition = value; }
        }
        public Model3d Model
        {
            get { return iModel; }
            set { iModel = value; }
        }
        public World3d(string aName)
            : base(GameServicesObjects.GetInstance().Game)
        {
            iModelName = aName;
            iGso = GameServicesObjects.GetInstance();
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            // In XNA, DrawableGameComponent.Initialize calls LoadContent, so the model's vertex
            // and index arrays are filled before the OctTree constructor reads them on the next
            // line.
            iModel = new Model3d(iModelName);
            iModel.Initialize();
            // The arrays are passed by ref as the model's own fields. The octree is built once
            // here and recalculated straight away; later changes to the model's world matrix do
            // not rebuild it.
            iOctTree = new OctTree(100, 5, iModel.GetWorldMatrix(), ref iModel.iVerticesArray, ref iModel.iIndicesArray, ref iModel.iIndicesTriangles);
            iOctTree.ReCalculateTree();
        }
        public override void Draw(GameTime gameTime)
        {
            if (iModel != null)
            {
                iModel.Draw(gameTime);
            }

            if (iDebugMode)
            {
                List<int> indices = new List<int>();
                List<int> drawnIndices = new List<int>();
                OctTreeNode outNode = null;
                // Collects index offsets of triangles near DebugPosition and the octree node that
                // holds them; outNode stays null if none is found.
                iOctTree.FindTrianglesAtPosition(DebugPosition, ref indices,ref outNode);

                Matrix worldMatrix = iModel.GetWorldMatrix();

                // Draw Colliding Triangles:

                if (outNode != null  && indices.Count() > 0)
                {
                    iGso.Graphics.GraphicsDevice.RasterizerState = iWireFrameState;
                    // With vertex colors off, BasicEffect uses its own diffuse color instead of
                    // the white vertex colors. This changes the shared effect, so later users of
                    // BasicEffect see the change too.
                    iGso.BasicEffect.VertexColorEnabled = false;

                    iGso.BasicEffect.View = iGso.GameCamera.View;
                    iGso.BasicEffect.Projection = iGso.GameCamera.Projection;
                    iGso.BasicEffect.World = worldMatrix;

                    foreach (int colliderID in indices)
                    {
                        // The same offset can come back more than once, so drawnIndices keeps each
                        // triangle from being drawn twice.
                        if (!drawnIndices.Contains(colliderID))
                        {
                            drawnIndices.Add(colliderID);
                            foreach (EffectPass effectPass in iGso.BasicEffect.CurrentTechnique.Passes)
                            {
                                effectPass.Apply();

                                // Draws a single triangle (primitive count 1) starting at index
                                // offset colliderID, which means each collider ID is an offset
                                // into iIndicesArray rather than a triangle number.
                                iGso.Graphics.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>
                                    (PrimitiveType.TriangleList,
                                     iModel.iVerticesPositionColor, 0, iModel.iVerticesPositionColor.Length,
                                     iModel.iIndicesArray, colliderID, 1, iModel.iVertexDeclaration);
                            }
                        }
                    }

                    // Draw Bounding Box of our Octree Node:
                    outNode.DrawBoundingBox(worldMatrix, iGso.GameCamera.View, iGso.GameCamera.Projection);
                }
            }
        }
        /// <summary>
        /// Casts straight down and subtracts the hit distance from the start height: Y = 10 with a
        /// hit 3 units below gives 7. With no hit within aMaxDistanceToCheck, the result is 0.
        /// </summary>
        public float GetHeightAt(Vector3 aPosition, float aMaxDistanceToCheck)
        {
            Vector3 down = new Vector3(0, -1, 0);
            float res = 0.0f;
            float? dist = this.GetTerrainDistance(aPosition, down, aMaxDistanceToCheck);
            if (dist != null)
            {
                res = aPosition.Y - dist.Value;
            }
            return res;
        }

        /// <summary>
        /// Returns the distance to the closest triangle hit along the normalized trajectory within
        /// the range the octree searches, or null if nothing is hit.
        /// </summary>
        public float? GetTerrainDistance(Vector3 aPosition, Vector3 aTrajectory, float aMaxDistanceToCheck)
        {
            float? result = null;

            Vector3 trajectoryN = aTrajectory;
            trajectoryN.Normalize();

            Ray ray = new Ray(aPosition, trajectoryN);

            DistanceIndicesMultiMap resultMap = new DistanceIndicesMultiMap();
            // Fills resultMap with the octree nodes the ray passes through within
            // aMaxDistanceToCheck, grouped under float keys.
            iOctTree.FindNodesIntersectingRay(ray, aMaxDistanceToCheck, ref resultMap);

            float distance = 0.0f;
            foreach (KeyValuePair<float, IndicesList> kvp in resultMap)
            {
                IndicesList indicesList = kvp.Value;
                foreach (OctTreeNode octTreeNode in indicesList)
                {
                    foreach (int triangleIndex in octTreeNode.ContainedTriangles)
                    {
                        Vector3 p1,p2,p3;
                        // Each contained triangle value is the offset of its first index, so it
                        // and the next two entries of iIndicesArray select its three vertices.
                        p1 = iModel.iVerticesArray[iModel.iIndicesArray[triangleIndex]];
                        p2 = iModel.iVerticesArray[iModel.iIndicesArray[triangleIndex + 1]];
                        p3 = iModel.iVerticesArray[iModel.iIndicesArray[triangleIndex + 2]];

                        // Create bounding box for triangle:
                        Vector3 min = Vector3.Min(Vector3.Min(p1, p2), p3);
                        Vector3 max = Vector3.Max(Vector3.Max(p1, p2), p3);
                        BoundingBox triBBox = new BoundingBox(min,max);
                        // A cheap ray-versus-box test rejects most triangles before the exact
                        // ray-triangle test runs.
                        float? ret = ray.Intersects(triBBox);
                        if (ret != null)
                        {
                            float u, v;
                            // Hits with a negative distance lie behind the ray's origin and are
                            // ignored.
                            if (Intersection.RayTriangleIntersect(aPosition, trajectoryN, p1, p2, p3, out distance, out u,out v, false) && distance >= 0)
                            {
                                if (result == null)
                                {
                                    result = distance;
                                }
                                else
                                {
                                    // Closest hit so far:
                                    result = Math.Min((float)result, distance);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Tests the sprite at its destination (current position plus trajectory) against nearby
        /// terrain triangles. It returns true if any collision sphere of the sprite contains the
        /// closest point of some triangle, and sets aDistanceToImpact to the smallest ray distance
        /// found, or 0 if none.
        /// </summary>
        public bool CollidesWith(Sprite3d aSprite, Vector3 aCurrentPosition, Vector3 aTrajectory, out float aDistanceToImpact, bool aTriangleCheck)
        {
            bool result = false;
            aDistanceToImpact = float.MaxValue;

            Vector3 endPoint = aCurrentPosition + aTrajectory;
            Vector3 trajectoryN =  aTrajectory;
            trajectoryN.Normalize();

            // A broad-phase sphere with the sprite's master radius at the end point, used to pick
            // candidate triangles from the octree.
            BoundingSphere sphere = new BoundingSphere(
                endPoint,
                aSprite.Model.MasterBoundingSphere.Radius);

            List<Vector3> verts = new List<Vector3>();

            // The sprite's world matrix at the destination, which the octree uses together with
            // the sphere.
            Matrix spriteWM = aSprite.CreateNewWorldMatrix(aCurrentPosition + aTrajectory);
            // Vertices come back in groups of three, one group per triangle, so the loops below
            // step through them by three.
            if (iOctTree.FindTriangleVerticesIntersectingSphere
                (sphere, spriteWM, ref verts))
            {
                if (aTriangleCheck)
                {
                    for (int i = 0; i < verts.Count() / 3; ++i)
                    {
                        int index = i * 3;

                        Vector3 p1, p2, p3;
                        p1 = verts[index];
                        p2 = verts[index + 1];
                        p3 = verts[index + 2];
                    }
                }
                else
                {
                    for (int i = 0; i < verts.Count() / 3; ++i)
                    {
                        int index = i * 3;

                        Vector3 p1, p2, p3;
                        p1 = verts[index];
                        p2 = verts[index + 1];
                        p3 = verts[index + 2];

                        foreach (BoundingSphere collisionSphere in aSprite.Model.CollisionSpheres)
                        {
                            // The closest point on the triangle to the sphere's center; if it lies
                            // inside the sphere, the triangle overlaps that sphere.
                            Vector3 closestPoint = Intersection.ClosestPtPointTriangle(collisionSphere.Center, p1, p2, p3);

                            if (collisionSphere.Contains(closestPoint) == ContainmentType.Contains)
                            {
                                // Builds a sphere at the current position, carried into the
                                // sprite's local space by the inverse of the sprite's world
                                // matrix.
                                BoundingSphere transformedSphere = new BoundingSphere(Vector3.Transform(aCurrentPosition, Matrix.Invert(aSprite.GetWorldMatrix())), collisionSphere.Radius);
                                result = true;
                                Ray col = new Ray(
                                    closestPoint,
                                    trajectoryN);

                                float? distanceTo = col.Intersects(transformedSphere);
                                // A ray from the contact point along the trajectory is cast at
                                // that sphere; only hits can lower aDistanceToImpact, and the
                                // smallest one is kept.
                                aDistanceToImpact = (distanceTo != null) ? Math.Min(aDistanceToImpact, (float)distanceTo) : aDistanceToImpact;
                            }
                        }
                    }
                }
            }

            // no distance to impact found
            if (aDistanceToImpact == float.MaxValue)
            {
                aDistanceToImpact = 0.0f;
            }

            return result;
        }


        /// <summary>
        /// Tests whether turning the sprite by aRotationY about Up in place would make its
        /// collision spheres overlap terrain. It reports the deepest penetration found and a
        /// direction built from the turn angle.
        /// </summary>
        public bool RotationCollidesWith(Sprite3d aSprite, Vector3 aCurrentPosition, float aRotationY, out Vector3 aImpactVector, out float aImpactDepth)
        {
            bool result = false;
            aImpactDepth = 0.0f;
            aImpactVector = Vector3.Zero;

            // The candidate orientation is the sprite's current one followed by the extra yaw; the
            // sprite itself is not changed.
            Quaternion newRot = aSprite.GetOrientation();
            newRot *= Quaternion.CreateFromAxisAngle(Vector3.Up, aRotationY);
            Matrix spriteWM = Matrix.CreateFromQuaternion( newRot)
                * Matrix.CreateTranslation(aCurrentPosition);

            // Broad-phase sphere at the current position, since turning in place does not move the
            // sprite.
            BoundingSphere sphere = new BoundingSphere(
                aCurrentPosition,
                aSprite.Model.MasterBoundingSphere.Radius);

            List<Vector3> verts = new List<Vector3>();
            if (iOctTree.FindTriangleVerticesIntersectingSphere
                (sphere, spriteWM, ref verts))
            {
                for (int i = 0; i < verts.Count() / 3; ++i)
                {
                    int index = i * 3;

                    Vector3 p1, p2, p3;
                    p1 = verts[index];
                    p2 = verts[index + 1];
                    p3 = verts[index + 2];

                    foreach (BoundingSphere collisionSphere in aSprite.Model.CollisionSpheres)
                    {
                        Vector3 closestPoint = Intersection.ClosestPtPointTriangle(collisionSphere.Center, p1, p2, p3);

                        if (collisionSphere.Contains(closestPoint) == ContainmentType.Contains)
                        {
                            // The sphere is moved into the candidate local space with the inverse
                            // of the candidate world matrix.
                            BoundingSphere transformedSphere = new BoundingSphere(Vector3.Transform(aCurrentPosition, Matrix.Invert(spriteWM)), collisionSphere.Radius);
                            Vector3 vec = closestPoint - transformedSphere.Center;
                            // Depth is radius minus the distance from the contact point to the
                            // center: radius 2 with a contact 1.5 away gives 0.5.
                            float depth = transformedSphere.Radius - vec.Length();

                            // Keeps the contact with the largest depth by absolute value; a depth
                            // of exactly 0 never counts as a hit.
                            if (Math.Abs(depth) > Math.Abs(aImpactDepth))
                            {
                                aImpactDepth = depth;
                                // The impact vector is Forward turned by the requested yaw, not a
                                // surface normal.
                                aImpactVector = Vector3.Transform(Vector3.Forward, Matrix.CreateRotationY(aRotationY));
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}

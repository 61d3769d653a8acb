/*
 * Loads a 3D model through the content pipeline and keeps it ready for both rendering and
 * collision queries. LoadContent reads the raw vertex and index arrays from the model's tag
 * dictionary and builds matching white VertexPositionColor vertices. It merges every mesh's
 * bounding sphere into one master sphere and copies lighting from a clone of the shared
 * BasicEffect into each mesh part. Update rebuilds the orientation from three Euler angles, and
 * Draw combines that orientation with Position to render only the meshes inside the camera
 * frustum. LoadContent has to run before TagDictionary, ScaleModel or Draw is used, because all
 * three read the loaded model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Maths;
using SolveLin.Services;

namespace SolveLin.Graphics
{
    // This system only works with these settings:
    // FBX, from maya
    // Units = cm

    public class Model3d : DrawableGameComponent
    {
        /// <summary>
        /// Asset name handed to Content.Load in LoadContent.
        /// </summary>
        private string iModelName;
        private Model iModel;
        /// <summary>
        /// Absolute transform of each bone, indexed by bone index; LoadContent fills it and
        /// ScaleModel refreshes it after changing the root.
        /// </summary>
        private Matrix[] iModelBonesArray;
        /// <summary>
        /// These three arrays are public fields rather than properties so World3d can pass them by
        /// ref to its OctTree.
        /// </summary>
        public Vector3[] iVerticesArray;
        public int[] iIndicesArray;
        public int[] iIndicesTriangles;

        /// <summary>
        /// One white vertex per entry of iVerticesArray, in the same order, so the values in
        /// iIndicesArray address it directly.
        /// </summary>
        public VertexPositionColor[] iVerticesPositionColor;
        public VertexDeclaration iVertexDeclaration;

        /// <summary>
        /// Starts as the default sphere and grows as LoadContent merges each mesh's sphere into it.
        /// </summary>
        private BoundingSphere iMasterBoundingSphere;
        private Quaternion iModelRotation = Quaternion.Identity;
        private Vector3 iPosition;
        private float iScale = 1.0f;
        /// <summary>
        /// Angles in radians (they go to Quaternion.CreateFromAxisAngle), turned into
        /// iModelRotation on every Update.
        /// </summary>
        private float iRotationX, iRotationY, iRotationZ;

        /// <summary>
        /// LoadContent copies its lighting settings onto the model's own effects, so the result
        /// reflects the shared effect as it was when this object was constructed.
        /// </summary>
        private BasicEffect iEffect;

        private BoundingSpheresList iCollisionSpheresList;
        private GameServicesObjects iGso;

        public Dictionary<string, Object> TagDictionary
        {
            // Only valid after LoadContent has set iModel; throws if the model's Tag is not a
            // string-keyed dictionary.
            get { return (Dictionary<string, Object>)iModel.Tag; }
        }

        public BoundingSpheresList CollisionSpheres
        {
            get { return iCollisionSpheresList; }
            set { iCollisionSpheresList = value; }
        }

        public BoundingSphere MasterBoundingSphere
        {
            get { return iMasterBoundingSphere; }
            set { iMasterBoundingSphere = value; }
        }

        public Vector3 Position
        {
            get { return iPosition; }
            set { iPosition = value; }
        }

        public Quaternion ModelOrientation
        {
            get { return iModelRotation; }
            set { iModelRotation = value; }
        }

        public float Scale
        {
            get { return iScale; }
            set { iScale = value; }
        }

        public float RotationX
        {
            get { return iRotationX; }
            set { iRotationX = value; }
        }

        public float RotationY
        {
            get { return iRotationY; }
            set { iRotationY = value; }
        }

        public float RotationZ
        {
            get { return iRotationZ; }
            set { iRotationZ = value; }
        }

        public Vector3 [] VerticesArray
        {
            get{return iVerticesArray;}
        }

        public int [] IndicesArray
        {
            get{return iIndicesArray;}
        }

        public int [] IndicesTriangles
        {
            get{return iIndicesTriangles;}
        }

        /// <summary>
        /// Only stores settings here; the model itself is loaded later, when the framework calls
        /// LoadContent.
        /// </summary>
        public Model3d(string aModelName)
            : base(GameServicesObjects.GetInstance().Game)
        {
            iModelName = aModelName;
            iPosition = new Vector3(0, 0, 0);
            iCollisionSpheresList = new BoundingSpheresList();
            iGso = GameServicesObjects.GetInstance();

            iEffect = (BasicEffect)iGso.BasicEffect.Clone();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Fill the bone array before any mesh sphere is transformed below, because that step
            // indexes into it.
            iModel = this.Game.Content.Load<Model>(iModelName);
            iModelBonesArray = new Matrix[iModel.Bones.Count];
            iModel.CopyAbsoluteBoneTransformsTo(iModelBonesArray);

            Dictionary<string, Object> tagDict = this.TagDictionary;
            // The keys "vertices", "indices" and "indicestriangles" must all be present, otherwise
            // the indexer throws KeyNotFoundException.
            iVerticesArray = (Vector3[])tagDict["vertices"];
            iIndicesArray = (int[])tagDict["indices"];
            iIndicesTriangles = (int[])tagDict["indicestriangles"];

            // Has to follow the array assignments above, since it sizes its output from
            // iVerticesArray.
            this.SetupDrawableVertexes();

            foreach (ModelMesh mesh in iModel.Meshes)
            {
                // Each mesh sphere is moved into model space by its parent bone's absolute
                // transform before merging, so the master sphere covers the whole assembled model.
                iMasterBoundingSphere = BoundingSphere.CreateMerged(iMasterBoundingSphere, Transforms.TransformBoundingSphere(
                    mesh.BoundingSphere,
                    iModelBonesArray[mesh.ParentBone.Index]));

                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    // The cast requires every mesh part to use a BasicEffect; any other effect
                    // type throws InvalidCastException.
                    BasicEffect e = (BasicEffect)meshPart.Effect;

                    // Copies ambient light and all three directional lights so every part of the
                    // model is lit the same way as the shared effect.
                    e.LightingEnabled = iEffect.LightingEnabled;
                    e.AmbientLightColor = iEffect.AmbientLightColor;
                    e.PreferPerPixelLighting = iEffect.PreferPerPixelLighting;

                    e.DirectionalLight0.Direction = iEffect.DirectionalLight0.Direction;
                    e.DirectionalLight0.DiffuseColor = iEffect.DirectionalLight0.DiffuseColor;
                    e.DirectionalLight0.Enabled = iEffect.DirectionalLight0.Enabled;

                    e.DirectionalLight1.Direction = iEffect.DirectionalLight1.Direction;
                    e.DirectionalLight1.DiffuseColor = iEffect.DirectionalLight1.DiffuseColor;
                    e.DirectionalLight1.Enabled = iEffect.DirectionalLight1.Enabled;

                    e.DirectionalLight2.Direction = iEffect.DirectionalLight2.Direction;
                    e.DirectionalLight2.DiffuseColor = iEffect.DirectionalLight2.DiffuseColor;
                    e.DirectionalLight2.Enabled = iEffect.DirectionalLight2.Enabled;
                }
            }
        }

        /// <summary>
        /// Copies positions in order with a running index; an empty vertex array gives an empty
        /// result.
        /// </summary>
        protected void SetupDrawableVertexes()
        {
            iVerticesPositionColor = new VertexPositionColor[iVerticesArray.Count()];
            int i = 0;
            foreach (Vector3 v in iVerticesArray)
            {
                iVerticesPositionColor[i].Color = Color.White;
                iVerticesPositionColor[i].Position = v;
                i++;
            }
            iVertexDeclaration = VertexPositionColor.VertexDeclaration;
        }

        /// <summary>
        /// The factor is aScale divided by the current diameter, so aScale works as a target
        /// diameter: a radius of 2 (diameter 4) and aScale 2 give a factor of 0.5, and the model
        /// ends up 2 units across. A zero radius gives an infinite factor.
        /// </summary>
        public void ScaleModel(float aScale)
        {
            // Figure out what one unit (100%) is:
            float currentSize = iMasterBoundingSphere.Radius * 2.0f;

            // aSize is the % value.  So if aSize is 0.50f we should reset size to half.
            float scale = aScale / currentSize;

            // The scale goes on the root bone, so the bone transforms are copied again to pass it
            // to every mesh, and the master sphere is scaled to match.
            iModel.Root.Transform = iModel.Root.Transform * Matrix.CreateScale(scale);
            iModel.CopyAbsoluteBoneTransformsTo(iModelBonesArray);
            iMasterBoundingSphere = Transforms.TransformBoundingSphere(iMasterBoundingSphere, Matrix.CreateScale(scale));
            
        }

        /// <summary>
        /// Orientation is rebuilt from scratch on every frame by multiplying the rotations about Up
        /// (Y), Left (X) and Forward (Z), in that order, so a value assigned directly to
        /// ModelOrientation lasts only until the next Update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            ModelOrientation = Quaternion.Identity;
            ModelOrientation *= Quaternion.CreateFromAxisAngle(Vector3.Up, iRotationY);
            ModelOrientation *= Quaternion.CreateFromAxisAngle(Vector3.Left, iRotationX);
            ModelOrientation *= Quaternion.CreateFromAxisAngle(Vector3.Forward, iRotationZ);


            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Matrix worldMatrix = this.GetWorldMatrix();
            // Forces solid fill while keeping the current cull mode; World3d's debug drawing
            // leaves a wireframe, no-cull state on the device.
            iGso.Graphics.GraphicsDevice.RasterizerState = new RasterizerState { CullMode = iGso.Graphics.GraphicsDevice.RasterizerState.CullMode, FillMode = FillMode.Solid };

            foreach (ModelMesh mesh in iModel.Meshes)
            {
                // Mesh-level frustum culling: the mesh sphere is moved by bone transform times
                // world matrix, and meshes outside the camera frustum are not drawn.
                if (
                    iGso.GameCamera.BoundingFrustrum.Intersects(Transforms.TransformBoundingSphere(
                        mesh.BoundingSphere, 
                        iModelBonesArray[mesh.ParentBone.Index] * worldMatrix)))
                       {

                    foreach (BasicEffect e in mesh.Effects)
                    {
                        e.View = iGso.GameCamera.View;
                        e.Projection = iGso.GameCamera.Projection;
                        // Bone transform first, then world matrix, so the mesh is placed within
                        // the model and then in the world.
                        e.World = iModelBonesArray[mesh.ParentBone.Index] * worldMatrix;

                    }
                    mesh.Draw();
                }
            }
        }

        /// <summary>
        /// Same rotation-then-translation as GetWorldMatrix but at a chosen position, so a
        /// candidate placement can be tested without moving the model. Size comes from ScaleModel's
        /// root transform, not from these matrices.
        /// </summary>
        public Matrix CreateNewWorldMatrix(Vector3 aNewPosition)
        {
            return Matrix.CreateFromQuaternion(iModelRotation) *
                Matrix.CreateTranslation(aNewPosition);
        }

        public Matrix GetWorldMatrix()
        {
            return Matrix.CreateFromQuaternion(iModelRotation) *
                Matrix.CreateTranslation(iPosition);
        }
        /// <summary>
        /// Writes the bone tree and then the mesh list to a text file, replacing any file already
        /// at that path; the finally block closes the writer even if a write throws.
        /// </summary>
        public void DumpModelInfo(string aFilename)
        {
            StreamWriter writer = new StreamWriter(aFilename);

            try
            {
                writer.WriteLine("BONE INFORMATION:");
                ModelBone rootBone = iModel.Root;
                WriteBoneStructure(rootBone,0,writer);
                writer.WriteLine(); writer.WriteLine();
                writer.WriteLine("MODEL MESH:");
                foreach (ModelMesh mesh in iModel.Meshes)
                {
                    // IndexOf gives the mesh's position in the collection, which is printed as its
                    // ID.
                    WriteModelMesh(iModel.Meshes.IndexOf(mesh), mesh, writer);
                }
            }
            finally
            {
                writer.Close();
            }
        }

        /// <summary>
        /// Depth-first and recursive, with one tab of indent per level, so children appear under
        /// their parent. A bone whose name is empty or the literal text "null" is printed as **NO
        /// NAME**.
        /// </summary>
        private void WriteBoneStructure(ModelBone aBone, int aLevel, StreamWriter aWriter)
        {
            for (int i = 0; i < aLevel; ++i)
            {
                aWriter.Write("\t");
            }
            aWriter.Write(" - NAME:");
            if (aBone.Name == "" || aBone.Name == "null")
            {
                aWriter.WriteLine("**NO NAME**");
            }
            else
            {
                aWriter.WriteLine(aBone.Name);
            }
            for (int i = 0; i < aLevel; ++i)
            {
                aWriter.Write("\t");
            }
            aWriter.WriteLine("   INDEX: " + aBone.Index);

            foreach (ModelBone child in aBone.Children)
            {
                WriteBoneStructure(child, aLevel + 1, aWriter);
            }
        }

        private void WriteModelMesh(int aID, ModelMesh aMesh, StreamWriter aWriter)
        {
            aWriter.WriteLine(" - ID : " + aID);
            aWriter.WriteLine("   Name: " + aMesh.Name);
            // Prints the parent bone's name and then its index in brackets on the same line.
            aWriter.Write("   Bone: " + aMesh.ParentBone.Name);
            aWriter.WriteLine(" (" + aMesh.ParentBone.Index + ")");
        }

        /// <summary>
        /// A plain List of spheres, empty until the caller fills it; World3d tests each of them
        /// against nearby terrain triangles.
        /// </summary>
        public class BoundingSpheresList : List<BoundingSphere>
        {
            public BoundingSpheresList()
            {

            }
        }
    }
}

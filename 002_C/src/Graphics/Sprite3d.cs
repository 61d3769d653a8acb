using Microsoft.Xna.Framework;

namespace SolveLin.Graphics
{
    /// <summary>
    /// A movable object of the 3D world, drawn and placed by its Model3d
    /// (which holds its position, orientation and collision spheres).
    /// </summary>
    public class Sprite3d
    {
        /// <summary>
        /// A sprite holds no state of its own; every query goes to its model.
        /// </summary>
        private Model3d iModel;

        /// <summary>
        /// Creates a sprite around a model; the caller keeps the model's
        /// initialising, updating and drawing, as World3d does with its own.
        /// </summary>
        /// <param name="aModel">model of the sprite</param>
        public Sprite3d(Model3d aModel)
        {
            iModel = aModel;
        }

        public Model3d Model
        {
            get { return iModel; }
        }

        /// <summary>
        /// The world matrix the sprite would have at aPosition, keeping its current orientation.
        /// </summary>
        /// <param name="aPosition">position in world space</param>
        /// <returns>world matrix at that position</returns>
        public Matrix CreateNewWorldMatrix(Vector3 aPosition)
        {
            return iModel.CreateNewWorldMatrix(aPosition);
        }

        /// <summary>
        /// The sprite's current world matrix.
        /// </summary>
        public Matrix GetWorldMatrix()
        {
            return iModel.GetWorldMatrix();
        }

        /// <summary>
        /// The sprite's current orientation.
        /// </summary>
        public Quaternion GetOrientation()
        {
            // This is the orientation from the model's last Update, built from its RotationX,
            // RotationY and RotationZ.
            return iModel.ModelOrientation;
        }
    }
}

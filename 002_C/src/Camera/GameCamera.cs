using Microsoft.Xna.Framework;
using SolveLin.Services;

namespace SolveLin.Camera
{
    /// <summary>
    /// The camera of the 3D views: its view and projection matrices and the
    /// frustum that they enclose.
    /// </summary>
    public class GameCamera
    {
        private Matrix iView;
        private Matrix iProjection;
        private BoundingFrustum iBoundingFrustum;

        public GameCamera()
        {
            // 4:3 is used when no graphics manager is registered or its height is zero, which also
            // avoids dividing by zero.
            float lAspectRatio = 4.0f / 3.0f;
            GraphicsDeviceManager lGraphics = GameServicesObjects.GetInstance().Graphics;
            if (lGraphics != null && lGraphics.PreferredBackBufferHeight > 0)
            {
                lAspectRatio = (float)lGraphics.PreferredBackBufferWidth / lGraphics.PreferredBackBufferHeight;
            }
            iView = Matrix.CreateLookAt(new Vector3(0, 0, 100), Vector3.Zero, Vector3.Up);
            // Near plane 1 and far plane 10000; geometry outside that depth is clipped and fails
            // the frustum test.
            iProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, lAspectRatio, 1.0f, 10000.0f);
            iBoundingFrustum = new BoundingFrustum(iView * iProjection);
        }

        public Matrix View
        {
            get { return iView; }
            // Both setters rebuild the frustum from view times projection, so it always matches
            // the current matrices.
            set { iView = value; iBoundingFrustum.Matrix = iView * iProjection; }
        }

        public Matrix Projection
        {
            get { return iProjection; }
            set { iProjection = value; iBoundingFrustum.Matrix = iView * iProjection; }
        }

        // the volume that the camera sees
        public BoundingFrustum BoundingFrustrum
        {
            get { return iBoundingFrustum; }
        }
    }
}

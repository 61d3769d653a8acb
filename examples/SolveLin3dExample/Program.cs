/*
 * Runs a 3D engine example end to end. The factory sizes the back buffer to 1280x720. Initialize
 * builds the terrain world and a crate with one collision sphere, then LoadContent prints the
 * world's answers to height, ray-distance and collision queries. Draw counts frames and quits
 * after FramesToDraw of them. The world and the crate must exist before base.Initialize, because
 * LoadContent runs from inside it and queries both.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using SolveLin.Graphics;
using SolveLin.ScreenContol;
using SolveLin.Services;

namespace SolveLin3dExample
{
    /// <summary>
    /// Sets up the engine's shared objects for the example, as the game's factory does; the
    /// example has no screen views.
    /// </summary>
    public class ExampleFactory : GameFactory
    {
        public override ScreenView InitializeObjects(IViewStateMachine aViewStateMachine)
        {
            return null;
        }

        public override void InitializeScreen()
        {
            GameServicesObjects lGSO = GameServicesObjects.GetInstance();
            // The Graphics manager read here is the one the game's constructor stored in the
            // shared services object, so the game must be constructed before this runs.
            lGSO.Graphics.PreferredBackBufferWidth = 1280;
            lGSO.Graphics.PreferredBackBufferHeight = 720;
            // Preferred sizes only take effect on the device once ApplyChanges is called.
            lGSO.Graphics.ApplyChanges();
            // Kept equal to the back buffer just set: origin (0, 0), 1280 wide, 720 high.
            lGSO.WindowSize = new Vector4(0, 0, 1280, 720);
        }
    }

    /// <summary>
    /// Loads the terrain (Content/Terrain.obj) into a World3d and a crate (Content/Crate.obj)
    /// as a Sprite3d, prints what the world's queries answer, then draws the world with
    /// DebugMode on for a few frames and exits.
    /// </summary>
    public class ExampleGame : Game
    {
        public const int FramesToDraw = 60;

        private World3d iWorld;
        private Sprite3d iCrate;
        private int iFramesDrawn;

        public World3d World
        {
            get { return iWorld; }
        }

        public ExampleGame()
        {
            // The manager has to be created in the game's constructor, before Run creates the
            // graphics device. It is also put in the shared services object so the factory can
            // reach it.
            GameServicesObjects.GetInstance().Graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            new ExampleFactory().CreateGameObjects(this, null);
            GameServicesObjects lGSO = GameServicesObjects.GetInstance();
            lGSO.GameCamera.View = Matrix.CreateLookAt(new Vector3(-50, 60, 85), new Vector3(0, 0, 0), Vector3.Up);

            // the octree leaf around DebugPosition is drawn: its triangles in wireframe and its box
            iWorld = new World3d("Terrain");
            iWorld.DebugMode = true;
            iWorld.DebugPosition = new Vector3(15, 10, 15);
            Components.Add(iWorld);

            // a cube of side 4 with one collision sphere, standing on the terrain's plateau (height 12)
            Model3d lCrateModel = new Model3d("Crate");
            // Radius 2.5 lies between the cube's half side (2) and its half diagonal (about 3.46),
            // so one sphere roughly covers the crate.
            lCrateModel.CollisionSpheres.Add(new BoundingSphere(Vector3.Zero, 2.5f));
            // 14 is the plateau height 12 plus half the crate's side of 4.
            lCrateModel.Position = new Vector3(0, 14, 0);
            Components.Add(lCrateModel);
            iCrate = new Sprite3d(lCrateModel);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            Vector3[] lPoints = new Vector3[]
            {
                new Vector3(0, 50, 0), new Vector3(15, 50, 0), new Vector3(25, 50, 0),
                new Vector3(35, 50, 0), new Vector3(100, 50, 0)
            };
            foreach (Vector3 lPoint in lPoints)
            {
                // Every sample starts at height 50 and moves along x from the plateau's middle out
                // to x = 100.
                Print("GetHeightAt({0}, {1}, {2}) = {3}", lPoint.X, lPoint.Y, lPoint.Z, iWorld.GetHeightAt(lPoint, 100));
            }

            // The answer is nullable; string.Format prints a null as an empty string, so a miss
            // shows nothing after the "=".
            float? lDistance = iWorld.GetTerrainDistance(new Vector3(-60, 40, 0), new Vector3(1, -1, 0), 200);
            Print("GetTerrainDistance from (-60, 40, 0) along (1, -1, 0) = {0}", lDistance);

            Vector3[] lPositions = new Vector3[] { new Vector3(0, 15, 0), new Vector3(0, 30, 0) };
            foreach (Vector3 lPosition in lPositions)
            {
                float lDistanceToImpact;
                // Crate starts 15 and 30 high; at 15 the sphere's bottom (12.5) is just above the
                // plateau's height of 12.
                bool lHit = iWorld.CollidesWith(iCrate, lPosition, new Vector3(0, -1, 0), out lDistanceToImpact, false);
                Print("CollidesWith(crate at y {0}, moving (0, -1, 0)) = {1}, distance to impact {2}", lPosition.Y, lHit, lDistanceToImpact);

                Vector3 lImpactVector;
                float lImpactDepth;
                // The rotation test is run one unit lower; for the first position that is 14, the
                // crate's resting height from Initialize.
                lHit = iWorld.RotationCollidesWith(iCrate, lPosition - new Vector3(0, 1, 0), MathHelper.PiOver4, out lImpactVector, out lImpactDepth);
                Print("RotationCollidesWith(crate at y {0}, turning pi/4) = {1}, impact vector {2}, depth {3}", lPosition.Y - 1, lHit, lImpactVector, lImpactDepth);
            }
        }

        protected override void Draw(GameTime aGameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            base.Draw(aGameTime);

            iFramesDrawn++;
            // Equality makes the message and Exit happen once, on the 60th draw.
            if (iFramesDrawn == FramesToDraw)
            {
                Print("drew {0} frames with DebugMode on", iFramesDrawn);
                Exit();
            }
        }

        private static void Print(string aFormat, params object[] aArguments)
        {
            // Invariant culture keeps decimal points as "." whatever the machine's locale.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, aArguments));
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // Disposing the game after Run returns releases its graphics device and content.
            using (ExampleGame lGame = new ExampleGame())
            {
                lGame.Run();
            }
        }
    }
}

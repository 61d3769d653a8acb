using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.Camera;

namespace SolveLin.Services
{
    /// <summary>
    /// Singleton holding the objects shared by every part of the game:
    /// the game, its device, the window, the drawing and the audio objects.
    /// </summary>
    public class GameServicesObjects
    {
        private static GameServicesObjects sInstance;

        private GameServicesObjects()
        {
        }

        public static GameServicesObjects GetInstance()
        {
            lock (typeof(GameServicesObjects))
            {
                if (sInstance == null)
                {
                    sInstance = new GameServicesObjects();
                }
                return sInstance;
            }
        }

        public Game Game { get; set; }
        public GraphicsDeviceManager Graphics { get; set; }

        // X,Y origin; Z,W width and height of the window
        public Vector4 WindowSize { get; set; }
        public SpriteBatch SpriteBatch { get; set; }
        public BasicEffect BasicEffect { get; set; }
        public GameCamera GameCamera { get; set; }

        public bool TrialMode { get; set; }
        public PlayerIndex MainPlayerIndex { get; set; }
        public bool MainPlayerIndexSelected { get; set; }

        public AudioEngine AudioEngine { get; set; }
        public WaveBank WaveBank { get; set; }
        public SoundBank SoundBank { get; set; }
    }
}

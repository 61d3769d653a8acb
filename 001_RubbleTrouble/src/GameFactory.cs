/*
 * Prepares the game before play starts. InitializeScreen sets the shared graphics device to a
 * full-screen 1280x720 back buffer with vertical sync. It stores a centred 800x600 window
 * rectangle in the GameServicesObjects singleton and loads the XACT audio engine with its wave and
 * sound banks. InitializeObjects registers the title, game, high-score, instruction and credit
 * screens in the EventTransitionMap singleton under integer keys, and returns the title screen as
 * the starting view.
 */
using SolveLin.Services;
using SolveLin.ScreenContol;
using X = RubbleTrouble.Graphics;
using RubbleTrouble.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;


namespace RubbleTrouble
{
	public class GameFactory : SolveLin.Services.GameFactory
	{
        //=========================================================
        /// <summary> registers all the screen views and returns
        /// the first one to show
        /// </summary>
        /// <returns></returns>
        //=========================================================
        public override ScreenView InitializeObjects(IViewStateMachine aViewStateMachine)
        {
            // Screens are stored by integer key, and other code raises transition events with the
            // same numbers. CreditsOption raises 9, the key used for CreditScreen here, so
            // changing a key means changing every caller that uses it.
            EventTransitionMap lMap = EventTransitionMap.GetInstance();
			lMap.AddScreenView(1, new TitleScreen(aViewStateMachine));
            lMap.AddScreenView(6, new GameScreen(aViewStateMachine));
            lMap.AddScreenView(3, new HighScoresScreen(aViewStateMachine));
            lMap.AddScreenView(8, new InstructionScreen(aViewStateMachine));
            lMap.AddScreenView(9, new CreditScreen(aViewStateMachine));

			// Key 1 is the TitleScreen added above, so the title screen is the first view shown;
			// if its key changes, this lookup must change with it.
			return (ScreenView)lMap.GetScreenView(1);
        }

        //=========================================================
        /// <summary> Initializes the window and other device objects
        /// </summary>
        //=========================================================
        public override void InitializeScreen()
        {
            int lScreenWidth = 1280;
            int lScreenHeight = 720;

            int lWindowWidth = 800;
            int lWindowHeight = 600;

            // Centres the window on the screen: (1280/2 - 800/2, 720/2 - 600/2) gives (240, 60),
            // so WindowSize becomes (240, 60, 800, 600).
            int lWindowX = lScreenWidth / 2 - lWindowWidth / 2;
            int lWindowY = lScreenHeight / 2 - lWindowHeight / 2;

            GameServicesObjects lGSO = GameServicesObjects.GetInstance();
            lGSO.Graphics.PreferredBackBufferWidth = lScreenWidth;
            lGSO.Graphics.PreferredBackBufferHeight = lScreenHeight;
            lGSO.Graphics.SynchronizeWithVerticalRetrace = true;
            lGSO.Graphics.IsFullScreen = true;
            lGSO.Graphics.GraphicsDevice.Clear(Color.Black);
            // The Preferred sizes, vsync and full-screen flag set above only take effect once
            // ApplyChanges runs.
            lGSO.Graphics.ApplyChanges();

            lGSO.WindowSize = new Vector4(lWindowX, lWindowY, lWindowWidth, lWindowHeight);

            // The wave bank and sound bank are both built from this engine, so the engine must be
            // created before them.
            lGSO.AudioEngine = new AudioEngine("Content/Audio/RubbleMuddle FX.xgs");
            lGSO.WaveBank = new WaveBank(lGSO.AudioEngine, "Content/Audio/RubbleMuddleWavs.xwb");
            lGSO.SoundBank = new SoundBank(lGSO.AudioEngine, "Content/Audio/RubbleMuddleSounds.xsb");
        }
    }
}

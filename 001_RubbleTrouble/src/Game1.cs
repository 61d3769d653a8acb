#region Using Statements
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using SolveLin.ScreenContol;
using SolveLin.Services;
using SolveLin.ExceptionLogger;
#endregion

namespace RubbleTrouble
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game, IViewStateMachine
    {
        /// <summary>
        /// Public so other classes can share this name.
        /// </summary>
        public const string iContainer = "RubbleMuddle";
        SpriteBatch spriteBatch;

        ScreenView iCurrentScreen;
        GameServicesObjects iGso;

        // flag to indicate the first time update is called so can read
        // the status of trial mode
        bool iFirstUpdate;

        private bool iLocationPopup = true;
        private StorageDevice iStorageDevice;

        // exception logging
        ExceptionLogger iExceptionlogger;
        

        // external interface for the storage device
        public StorageDevice StoreDevice
        {
            get
            {
                return iStorageDevice;
            }
            set
            {
                iStorageDevice = value;
            }
        }

        public Game1()
        {
            // Created before the try block so the catch handler can log a failure from any step
            // below.
            iExceptionlogger = new ExceptionLogger("error.log");
            try
            {
                iGso = GameServicesObjects.GetInstance();

                // The graphics device manager has to exist before Initialize runs, so it is
                // created here in the constructor.
                iGso.Graphics = new GraphicsDeviceManager(this);
                
                Content.RootDirectory = "Content";

                // The Guide calls in Update need this component registered.
                this.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
                StoreDevice = null;
                iFirstUpdate = true;
            }
            catch (Exception aExc)
            {
                iExceptionlogger.LogException("Constructor",aExc);
                // The logged exception is rethrown, so a constructor failure still stops the game.
                throw aExc;
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            try
            {
                GameFactory tFactory = new GameFactory();
                // Built before base.Initialize, which goes on to call LoadContent.
                iCurrentScreen = tFactory.CreateGameObjects(this, this);

                base.Initialize();
            }
            catch (Exception aExc)
            {
                iExceptionlogger.LogException("Initialise()",aExc);
                throw aExc;
            }
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            try
            {
                spriteBatch = new SpriteBatch(GraphicsDevice);
            }
            catch (Exception aExc)
            {
                iExceptionlogger.LogException("LoadContent()",aExc);
                throw aExc;
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            try
            {
                // The base update runs first so the gamer services component has refreshed the
                // Guide state read below.
                base.Update(gameTime);

                // initialise the status of the trial mode
                if (iFirstUpdate)
                {
                    // Read on the first update rather than in the constructor, once the gamer
                    // services component is running.
                    iGso.TrialMode = Guide.IsTrialMode;
                    iFirstUpdate = false;
                }

                // The storage selector is never requested while Guide UI is showing or in trial
                // mode.
                if (!Guide.IsVisible && !iGso.TrialMode)
                {
                    // no popup displayed and not in trial mode
                    if (!iLocationPopup && StoreDevice != null)
                    {
                        // storage is set - check it is still connected
                        if (!StoreDevice.IsConnected)
                        {
                            // A removed device triggers a new selector prompt in this same update.
                            iLocationPopup = true;
                            StoreDevice = null;
                        }
                    }
                    if (iLocationPopup)
                    {
                        // open a storage selection box
                        Guide.BeginShowStorageDeviceSelector(FindStorageDevice, null);
                        // Cleared as soon as the request is made so only one selector is
                        // requested; the callback clears it again.
                        iLocationPopup = false;  // so do not appear again
                    }
                }
                // check for changes in trial mode
                if (iGso.TrialMode != Guide.IsTrialMode)
                {
                    iGso.TrialMode = Guide.IsTrialMode;
                    // Tells the current screen when the trial status changes, for example after a
                    // purchase.
                    iCurrentScreen.TransitionEvent(1);
                }

                iCurrentScreen.Update(gameTime);
                // The audio engine must be updated every frame.
                iGso.AudioEngine.Update();
            }
            catch (Exception tE)
            {
                // Unlike the other overrides, Update only logs and does not rethrow, so the game
                // keeps running after an error.
                iExceptionlogger.LogException("Update()",tE);
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            try
            {
                // The base call comes first so drawable components draw before the screen.
                base.Draw(gameTime);

                iCurrentScreen.Draw(gameTime);
            }
            catch (Exception aExc)
            {
                iExceptionlogger.LogException("Draw()", aExc);
                throw aExc;
            }
        }

        /// <summary>
        /// This allows the game component to act according to the player's choice
        /// of a storage location.  
        /// </summary>
        /// <param name="aResult">A representation of the async result</param>
        private void FindStorageDevice(IAsyncResult aResult)
        {
            iLocationPopup = false;
            // Sets the stored device to whatever the selector returns when it completes.
            StoreDevice = Guide.EndShowStorageDeviceSelector(aResult);
        }

        /// <summary>
        /// Implementation of the interface required by the Screen Controls for the game.
        /// </summary>
        /// <param name="aScreenView"></param>
        public void SetCurrentScreenView(ScreenView aScreenView)
        {
            // Called by screens to swap the active screen; the next Update and Draw use the new
            // one.
            iCurrentScreen = aScreenView;
        }

    }
}

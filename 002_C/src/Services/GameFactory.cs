/*
 * Fills the shared services singleton in a fixed order, then hands over to a subclass to build the
 * first screen view. The Game is stored first, then InitializeScreen runs, then the default
 * camera, basic effect and sprite batch are created. Both the effect and the sprite batch read the
 * graphics device from the singleton.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolveLin.ScreenContol;
using SolveLin.Camera;


namespace SolveLin.Services
{
    /// <summary>
    /// Inherits from factory pattern to allow the getting of basic objects.
    /// 
    /// </summary>
    /// 
    public abstract class GameFactory
    {

        public abstract ScreenView InitializeObjects(IViewStateMachine aViewStateMachine);

        public abstract void InitializeScreen();

        public ScreenView CreateGameObjects(Game aGameObject, IViewStateMachine aViewStateMachine )
        {
            GameServicesObjects GSO = GameServicesObjects.GetInstance();

            GSO.Game = aGameObject;
            InitializeScreen();

            // Subclasses can override the three creators to replace these defaults.
            GSO.GameCamera = CreateDefaultCamera();

            GSO.BasicEffect = CreateBasicEffect();

            GSO.SpriteBatch = CreateBasicSpriteBatch();

            return InitializeObjects(aViewStateMachine);

        }

        protected virtual GameCamera CreateDefaultCamera()
        {
            return new GameCamera();
        }

        protected virtual BasicEffect CreateBasicEffect()
        {
            GameServicesObjects lGSO = GameServicesObjects.GetInstance();
            BasicEffect newEffect = new BasicEffect(lGSO.Graphics.GraphicsDevice);
            // Normalised, this is about (0.707, -0.707, 0): the light points downward and along
            // +X.
            Vector3 LightDirection = new Vector3(1, -1, 0);
            LightDirection.Normalize();
            newEffect.LightingEnabled =true; // set default light true
            newEffect.AmbientLightColor = new Vector3(0.2f, 0.2f, 0.2f);
            newEffect.PreferPerPixelLighting = true;
            newEffect.DirectionalLight0.Direction = LightDirection;
            newEffect.DirectionalLight0.DiffuseColor = new Vector3(1, 1, 1);
            newEffect.DirectionalLight0.Enabled = true;
            // Lights 1 and 2 are switched on without setting their direction or colour here.
            newEffect.DirectionalLight1.Enabled = true;
            newEffect.DirectionalLight2.Enabled = true;
            return newEffect;
        }

        protected virtual SpriteBatch CreateBasicSpriteBatch()
        {
            GameServicesObjects lGSO = GameServicesObjects.GetInstance();
            return new SpriteBatch(lGSO.Graphics.GraphicsDevice);
        }

       

    }

}

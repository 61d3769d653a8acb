/*
 * Base class for screens that run through transition-in, normal update and transition-out states.
 * Update loads content on the first call after any unload and then dispatches on the state.
 * TransitionEvent looks up a target screen and starts the transition out; when that ends, the
 * screen unloads, hands control to the target through the state machine, and runs the target's
 * first update in the same frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolveLin.ScreenContol
{
    public abstract class ScreenView
    {
        protected enum ScreenStates
        {
            eTransitionIn,
            eNormalUpdate,
            eTransitionOut
        };

        protected ScreenView iTransitionToScreen;
        private IViewStateMachine iStateMachine;
        private bool iContentLoaded;
        protected Texture2D iTransitionOutTexture;
        /// <summary>
        /// Its default is eTransitionIn, the first enum member, so a new screen starts by
        /// transitioning in.
        /// </summary>
        protected ScreenStates iScreenState;

        public abstract void Draw(GameTime aGameTime);

        protected abstract void ScreenUpdate(GameTime aGameTime);

        // Returns true when done transitionOut.
        protected abstract bool TransitionOutUpdate(GameTime aGameTime);

        // Returns true when done transitionIn.
        protected abstract bool TransitionInUpdate(GameTime aGameTime);

        // Load all screen assets here:
        protected abstract void LoadScreenContent();

        // Unload all screen assets here:
        protected abstract void UnloadScreenContent();

        public Texture2D TransitionOutTexture
        {
            get { return iTransitionOutTexture; }
            set { iTransitionOutTexture = value; }
        }

        public ScreenView(IViewStateMachine aStateMachine)
        {
            iTransitionOutTexture = null;
            iStateMachine = aStateMachine;
        }

        public void TransitionEvent(int aEvent)
        {
            // Events with no mapped screen are ignored and the current state is kept.
            ScreenView toScreen = EventTransitionMap.GetInstance().GetScreenView(aEvent);

            if (toScreen != null)
            {
                iTransitionToScreen = toScreen;
                iScreenState = ScreenStates.eTransitionOut;
            }
        }
        public void TransitionIn()
        {
            iScreenState = ScreenStates.eTransitionIn;
        }

        // Transition Update
        public void Update(GameTime aGameTime)
        {
            // Handle Content Loading & Unloading:
            if (!iContentLoaded)
            {
                // Load Content
                this.LoadScreenContent();
                // Content reloads whenever this flag is false, which includes the frame after a
                // transition out has unloaded it.
                iContentLoaded = true;
            }

            switch (iScreenState)
            {
                case ScreenStates.eNormalUpdate:
                    this.ScreenUpdate(aGameTime);
                    break;

                case ScreenStates.eTransitionIn:
                    if (this.TransitionInUpdate(aGameTime))
                    {
                        iScreenState = ScreenStates.eNormalUpdate;
                        // Normal updating starts in the same frame the transition-in finishes.
                        this.ScreenUpdate(aGameTime);
                    }
                    break;

                case ScreenStates.eTransitionOut:
                    if (this.TransitionOutUpdate(aGameTime))
                    {
                        this.UnloadScreenContent();
                        iContentLoaded = false;
                        // Switch the current screen first, then put the target into transition-in
                        // and update it at once, so no frame goes by without an active screen.
                        iStateMachine.SetCurrentScreenView(iTransitionToScreen);
                        iTransitionToScreen.TransitionIn();
                        iTransitionToScreen.Update(aGameTime);
                    }
                    break;
            }
        }
    }
}

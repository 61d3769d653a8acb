using System;
using Microsoft.Xna.Framework;
using SolveLin.Services;

namespace RubbleTrouble.Menus.Transitions
{
    /// <summary>
    /// A MenuTransitionDelegate implementation that provides specialisations for the Main Menu.
    /// </summary>
    public class MainMenuTransitionDelegate : IMenuTransitionDelegate
    {
        //
        // Menu transition constants.
        //
        private const int iTimeDelayMillisec = 100;

        // The index position to decrement from to view all the menu items.
        int iTransitionIndex;

        // The handle to the Menu.
        Menu iMenu;

        // The start time for the transition.
        TimeSpan iTransitionStart;

        // A flag to handle the fact that the first iteration of the transition states has
        // not yet started.
        bool iFirst = true;


        /// <summary>
        /// The standard constructor.
        /// </summary>
        /// <param name="aMenu">Handle to the menu.</param>
        public MainMenuTransitionDelegate(Menu aMenu)
        {
            iMenu = aMenu;
        }

        /// <summary>
        /// Initialise the menu transition in state.
        /// </summary>
        public void InitialiseTransitionIn()
        {
            // Items are released from the last one back to the first, one more every
            // iTimeDelayMillisec; with 4 items the first item starts moving no sooner than 300 ms
            // after the last.
            iTransitionIndex = iMenu.MenuOptions.Count - 1;
            foreach (MenuOption item in iMenu.MenuOptions)
            {
                // Keep the laid-out position as the target before moving the item above the
                // screen, so it falls back into place.
                item.MoveTo = item.Position;
                item.Position = new Vector2(iMenu.Position.X, -30);
                item.Hidden = true;
                item.StartVelocity = 0f;
                item.Acceleration = 9.8f;
            }
            // Forces the next update to restart the delay timer rather than measure from an old
            // transition.
            iFirst = true;
        }

        /// <summary>
        /// Sets up the menu for a transition out.
        /// </summary>
        public void InitialiseTransitionOut()
        {
            iTransitionIndex = iMenu.MenuOptions.Count - 1;
            GameServicesObjects lGameServices = GameServicesObjects.GetInstance();
            foreach (MenuOption item in iMenu.MenuOptions)
            {
                item.MoveTo = new Vector2(iMenu.Position.X, lGameServices.Graphics.GraphicsDevice.Viewport.Height);
                // Clearing Updating makes TransitionInUpdate re-enable each item, including
                // Moving, only when the index reaches it.
                item.Updating = false;
                item.StartVelocity = 0f;
                item.Acceleration = 9.8f;
            }
            iFirst = true;
        }

        /// <summary>
        /// A selection method that carries out those transition updates necessary for the Main Menu.
        /// </summary>
        /// <returns>true if the transition has occurred, otherwise false.</returns>
        public bool TransitionInUpdate(GameTime aGameTime)
        {
            bool lTransitionDone = false;
            int lItemsComplete = 0;
            // Only items from iTransitionIndex to the end are active; earlier ones stay where they
            // are until released.
            for (int i = iTransitionIndex; i < iMenu.MenuOptions.Count; i++)
            {
                MenuOption lMenuOption = iMenu.MenuOptions[i];

                // Check if for the first item if it is hidden or not updating.
                if (lMenuOption.Hidden || !lMenuOption.Updating)
                {
                    lMenuOption.Hidden = false;
                    lMenuOption.Updating = true;
                    lMenuOption.Moving = true;
                }

                // Update the item.
                lMenuOption.Update(aGameTime);
                if (!lMenuOption.Moving)
                {
                    lItemsComplete++;
                }
            }

            // The first update sets the start time, so the first delay counts from here.
            if (iFirst)
            {
                iTransitionStart = aGameTime.TotalGameTime;
            }
            if (iTransitionIndex > 0)
            {
                TimeSpan lTransitionTimeMeasurement = aGameTime.TotalGameTime.Subtract(iTransitionStart);
                if (lTransitionTimeMeasurement.TotalMilliseconds >= iTimeDelayMillisec)
                {
                    iTransitionIndex--;
                    iTransitionStart = aGameTime.TotalGameTime;
                }
            }
            else if (lItemsComplete == iMenu.MenuOptions.Count)
            {
                lTransitionDone = true;
            }
            iFirst = false;

            return lTransitionDone;
        }


        /// <summary>
        /// A selection method that carries out those transition updates necessary for the Main Menu.
        /// </summary>
        /// <param name="aGameTime">The current game time.</param>
        /// <returns>true if the transition out has occurred, otherwise false.</returns>
        public bool TransitionOutUpdate(GameTime aGameTime)
        {
            // The in logic is reused because InitialiseTransitionOut has already set the new
            // targets and cleared Updating.
            return TransitionInUpdate(aGameTime);
        }
    }
}

/*
 * Base for drawable menus, driven by a three-state cycle inside Update: transition in, normal
 * input handling, and transition out. Content is loaded lazily on the first Update and again after
 * each completed transition out. Subclasses fill iMenuOptions and must set iDelegate in
 * LoadMenuContent, because transition updates and non-toggle selections call it. Choosing a
 * non-toggle option starts the transition out. When the delegate reports it finished, that
 * option's Selected runs. If Selected called TransitionEvent, the named menu becomes current in
 * the state machine and starts its own transition in.
 */
using Microsoft.Xna.Framework;
using RubbleTrouble.Controls;
using System.Collections.Generic;
using RubbleTrouble.Menus.Transitions;
using SolveLin.ScreenContol;
using System;
using SolveLin.Services;
using Microsoft.Xna.Framework.Graphics;

namespace RubbleTrouble.Menus
{
    public abstract class Menu : DrawableGameComponent
    {
        /// <summary>
        /// Vertical gap added after each option by both GetMenuSize and RepositionMenu.
        /// </summary>
        const int iSpacingPixels = 5;

        protected enum MenuStates
        {
            eTransitionIn,
            eNormalUpdate,
            eTransitionOut
        }

        /// <summary>
        /// Set by TransitionEvent. When it is null, a finished transition out unloads this menu
        /// without switching to another.
        /// </summary>
        private Menu                        iTransitionToMenu;
        private IMenuStateMachine           iStateMachine;
        /// <summary>
        /// Reset to false after a transition out, so the next Update of this menu calls
        /// LoadMenuContent again.
        /// </summary>
        private bool                        iContentLoaded = false;

        /// <summary>
        /// Never assigned in the constructor, so it starts at the enum's first value,
        /// eTransitionIn. A new menu therefore begins by transitioning in.
        /// </summary>
        protected MenuStates                iMenuState;
        protected List<MenuOption>          iMenuOptions;       // All the menu options
        /// <summary>
        /// Index into iMenuOptions. NormalUpdate wraps it at both ends.
        /// </summary>
        protected int                       iCurrOption;        // The current highlighted option.
                                                                // Lets us know which one to unhighlight
        protected IMenuTransitionDelegate   iDelegate;

        protected Vector2                   iPosition;
        protected float                     iDrawLevel;

        /// <summary>
        /// Dereferenced every normal update without a null check. Controller 2 may be null.
        /// </summary>
        private SelectorControl             iController1;
        private SelectorControl             iController2;

        protected ScreenView                iScreenView;

        protected abstract void LoadMenuContent();
        protected abstract void UnloadMenuContent();

        // Accessors
        public SelectorControl Control1 {
            get { return iController1; }
            set { iController1 = value; }
        }
        public SelectorControl Control2 {
            get { return iController2; }
            set { iController2 = value; }
        }

        /// <summary>
        /// Gets/sets the position of the menu.
        /// </summary>
        public Vector2 Position {
            get { return iPosition; }
            set { iPosition = value; }
        }
        /// <summary>
        /// Gets the list of menu options that are in this menu
        /// </summary>
        public List<MenuOption> MenuOptions {
            get { return iMenuOptions; }
        }

        /// <summary>
        /// Set the screen for this menu
        /// </summary>
        public ScreenView Screen {
            get { return iScreenView; }
            set { iScreenView = value; }
        }

        public Menu(ScreenView aScreenView,
                    IMenuStateMachine aStateMachine,
                    SelectorControl aControl1,
                    SelectorControl aControl2,
                    float aDrawLevel) :
            base(GameServicesObjects.GetInstance().Game)
        {
            iScreenView   = aScreenView;
            iStateMachine = aStateMachine;
            
            iMenuOptions = new List<MenuOption>();
            iController1 = aControl1;
            iController2 = aControl2;
            iCurrOption = 0;
            iDrawLevel = aDrawLevel;
        }

        /// <summary>
        /// Called when this menu in control should transition to the other menu.
        /// </summary>
        /// <param name="aNextMenu">The menu to transition to.</param>
        public void TransitionEvent(Menu aNextMenu)
        {
            // This only records the target and switches state; it does not call
            // InitialiseTransitionOut. When it is called from an option's Selected during the
            // transition-out completion, the target is already set by the time Update checks
            // iTransitionToMenu.
            iTransitionToMenu = aNextMenu;
            iMenuState = MenuStates.eTransitionOut;
        }

        public void TransitionIn()
        {
            iMenuState = MenuStates.eTransitionIn;
        }

        public override void Update(GameTime aGameTime)
        {
            // Lazy load: the first Update after construction or after an unload fills in options
            // and the delegate before any state is handled.
            if(!iContentLoaded)
            {
                LoadMenuContent();
                iContentLoaded = true;
            }

            switch (iMenuState)
            {
                case MenuStates.eNormalUpdate:
                    NormalUpdate(aGameTime);
                    break;
                case MenuStates.eTransitionIn:
                    // When the delegate reports the transition in is done, normal handling starts
                    // in the same frame.
                    if (TransitionInUpdate(aGameTime))
                    {
                        iMenuState = MenuStates.eNormalUpdate;
                        NormalUpdate(aGameTime);
                    }
                    break;
                case MenuStates.eTransitionOut:
                    // Order on completion: the highlighted option's Selected runs first, and it
                    // may call TransitionEvent. Content is then unloaded, and the recorded target,
                    // if any, is made current and told to transition in.
                    if(TransitionOutUpdate(aGameTime))
                    {
                        // Update the menu stat
                        iMenuOptions[iCurrOption].Selected();

                        // Getting rid of the menu that is transitioning out
                        UnloadMenuContent();
                        // Reset before the hand-over, so if this menu is shown again it reloads
                        // its content.
                        iContentLoaded = false;
                    
                        // Transitioning to another menu
                        if(iTransitionToMenu != null)
                        {
                            // Getting rid of this menu and setting the new one to be this one.
                            iStateMachine.SetCurrentMenu(iTransitionToMenu);
                            // Puts the new menu into its transition-in state, which its Update
                            // then drives.
                            iTransitionToMenu.TransitionIn();
                        }
                    }
                    break;
            }
            base.Update(aGameTime);
        }

        /// <summary>
        /// Updates every option, reads one input event and moves the highlight with wrap-around. A
        /// SELECT either toggles the option in place or starts leaving the menu.
        /// </summary>
        private void NormalUpdate(GameTime gameTime)
        {
            SelectorControl.MovementDirectionType lMovement = SelectorControl.MovementDirectionType.NULL;
            SelectorControl.ButtonSelectionType   lButton = SelectorControl.ButtonSelectionType.NULL;

            foreach (MenuOption option in iMenuOptions)
            {
                option.Update(gameTime);
            }

            // Handle movement up and down through menu, once a frame
            iController1.GetMovement(gameTime, ref lMovement, ref lButton);
            // Controller 2 is read only when controller 1 produced neither a direction nor a
            // button, so controller 1 wins when both are active.
            if ((iController2 != null) && (lMovement == SelectorControl.MovementDirectionType.NULL) && (lButton == SelectorControl.ButtonSelectionType.NULL))
            {
                iController2.GetMovement(gameTime, ref lMovement, ref lButton);
            }
            // Exact comparison, so diagonal values such as NORTH|EAST do not move the highlight.
            if (lMovement == SelectorControl.MovementDirectionType.NORTH)
            {
                iCurrOption--;
            }
            else if (lMovement == SelectorControl.MovementDirectionType.SOUTH)
            {
                iCurrOption++;
            }

            // Example with 3 options: NORTH at index 0 gives -1, which wraps to 2. SOUTH at index
            // 2 gives 3, which wraps to 0.
            if (iCurrOption < 0)
            {
                iCurrOption = iMenuOptions.Count - 1;
            }
            else if (iCurrOption >= iMenuOptions.Count)
            {
                iCurrOption = 0;
            }

            // Did we select the menu item?
            if (lButton == SelectorControl.ButtonSelectionType.SELECT)
            {
                MenuOption lMenuOption = iMenuOptions[iCurrOption];
                // Toggle options act immediately and the menu stays in normal state. Other options
                // run Selected only after the transition out completes.
                if (lMenuOption.IsToggle)
                {
                    lMenuOption.Selected();
                }
                else
                {
                    // The delegate is prepared before the state change, so the next Update's
                    // TransitionOutUpdate sees an initialised transition.
                    iDelegate.InitialiseTransitionOut();
                    iMenuState = MenuStates.eTransitionOut;
                }
            }
        }

        protected bool TransitionOutUpdate(GameTime aGameTime)
        {
            return iDelegate.TransitionOutUpdate(aGameTime);
        }

        protected bool TransitionInUpdate(GameTime aGameTime)
        {
            return iDelegate.TransitionInUpdate(aGameTime);
        }

        /// <summary>
        /// Highlight state is reapplied from iCurrOption on every draw, just before each option is
        /// drawn.
        /// </summary>
        public override void Draw(GameTime aGameTime)
        {
            int lIndex = 0;
            foreach(MenuOption option in iMenuOptions)
            {
                // Changing the color of the currently selected menu option to
                // the highlighted color.
                if (lIndex == iCurrOption)
                {
                    option.Highlighted();
                }
                else
                {
                    option.UnHighlight();
                }
                option.Draw(aGameTime);
                lIndex++;
            }
        }

        /// <summary>
        /// Height adds each option's height plus the 5-pixel gap, including after the last option.
        /// Width is the widest option. Example: three 30-pixel options 200, 150 and 120 wide give
        /// (200, 105).
        /// </summary>
        public Vector2 GetMenuSize()
        {
            Vector2 lSize = Vector2.Zero;

            int lHeight = 0;
            int lWidth  = 0;
            foreach (MenuOption option in iMenuOptions)
            {
                lHeight += option.SizeYPixels + iSpacingPixels;
                lWidth = Math.Max(option.SizeXPixels, lWidth);
            }
            lSize.X = lWidth;
            lSize.Y = lHeight;

            return lSize;
        }

        /// <summary>
        /// Takes a given position and moves the entire menu to that spot on the screen.
        /// </summary>
        /// <param name="aPosition">The position to move the menu to</param>
        public void RepositionMenu(Vector2 aPosition)
        {
            // Setting the new Position of the menu.
            iPosition = aPosition;

            // Repositioning based on the new "Origin"
            int i = 0;
            // Options are stacked left-aligned at the new X. Each Y is offset by its index times
            // that option's own height plus spacing.
            Vector2 lNewPosition;
            foreach (MenuOption option in iMenuOptions)
            {
                lNewPosition       = option.Position;
                lNewPosition.X     = iPosition.X;
                // Example: origin Y 100 and 30-pixel options give Y values 100, 135 and 170.
                // Offsets use the current option's height, so mixed heights do not stack edge to
                // edge.
                lNewPosition.Y     = iPosition.Y + (i * (option.SizeYPixels + iSpacingPixels));
                option.Position    = lNewPosition;
                i++;
            }
        }
    }
}

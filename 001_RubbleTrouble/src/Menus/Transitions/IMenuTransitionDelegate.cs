/*
 * Contract for menu transitions: initialise the inward or outward transition, then update it each
 * frame with the game time.
 */
using Microsoft.Xna.Framework;

namespace RubbleTrouble.Menus.Transitions
{
    public interface IMenuTransitionDelegate
    {
        void InitialiseTransitionIn();
        void InitialiseTransitionOut();
        bool TransitionInUpdate(GameTime aGameTime);
        bool TransitionOutUpdate(GameTime aGameTime);
    }
}

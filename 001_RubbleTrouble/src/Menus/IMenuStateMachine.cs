/*
 * Contract through which menus are given a menu to make current.
 */
namespace RubbleTrouble.Menus
{
    public interface IMenuStateMachine
    {
        void SetCurrentMenu(Menu aMenu);
    }
}

namespace SolveLin.ScreenContol
{
    /// <summary>
    /// Implemented by the game: told which screen view is now the current one.
    /// </summary>
    public interface IViewStateMachine
    {
        void SetCurrentScreenView(ScreenView aScreenView);
    }
}

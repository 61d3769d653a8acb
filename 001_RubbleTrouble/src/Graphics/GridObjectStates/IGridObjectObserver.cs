/*
 * Contract for changing a grid object's state type and getting a grid object and a level.
 */
using RubbleTrouble.Levels;

namespace RubbleTrouble.Graphics.GridObjectStates
{
    public interface IGridObjectObserver
    {
        void ChangeState(GridObject.GridObjectTypes aNewState);
        GridObject GetGridObject();
        Level GetLevel();
    }
}

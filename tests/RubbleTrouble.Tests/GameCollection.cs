using Xunit;

namespace RubbleTrouble.Tests
{
    // MonoGame runs one Game at a time: every test that creates one belongs to this
    // collection, whose tests run one after another and never beside other tests
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection
    {
    }
}

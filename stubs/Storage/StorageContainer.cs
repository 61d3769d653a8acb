// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage.StorageContainer, which MonoGame does not
// have: a real folder on this machine (see StorageDevice); the game reads and writes files in Path.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer : IDisposable
    {
        public StorageContainer(string aPath)
        {
            Path = aPath;
        }

        public string Path { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}

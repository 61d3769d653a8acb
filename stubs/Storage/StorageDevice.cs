// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage.StorageDevice, which MonoGame does not
// have: the one storage device is the user's data folder on this machine (XDG_DATA_HOME, else
// ~/.local/share), and each container is a real folder in it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        private static string RootFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify); }
        }

        /// <summary>
        /// True while the user's data folder is there or can be made
        /// </summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    Directory.CreateDirectory(RootFolder);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Opens (making it when new) the folder of that container name
        /// </summary>
        public StorageContainer OpenContainer(string aTitleName)
        {
            string lPath = Path.Combine(RootFolder, aTitleName);
            Directory.CreateDirectory(lPath);
            return new StorageContainer(lPath);
        }
    }
}

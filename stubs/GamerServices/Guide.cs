// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.Guide (the Xbox LIVE guide and
// marketplace), which MonoGame does not have. Nothing can be bought here: IsTrialMode answers true,
// and only a test's own call may set it. No dialog is ever shown: the storage device selector
// hands back the one storage device of this machine.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static bool sSimulateTrialMode;

        /// <summary>
        /// True: the full game is never bought here. Only a test sets it (internal).
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// Stored only: as on a retail console, it does not change IsTrialMode.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return sSimulateTrialMode; }
            set { sSimulateTrialMode = value; }
        }

        /// <summary>
        /// No guide is ever shown.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// No dialog: the selection completes at once with this machine's storage device.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback aCallback, object aState)
        {
            StorageSelectorResult lResult = new StorageSelectorResult(aState, new Storage.StorageDevice());
            if (aCallback != null)
            {
                aCallback(lResult);
            }
            return lResult;
        }

        public static Storage.StorageDevice EndShowStorageDeviceSelector(IAsyncResult aResult)
        {
            return ((StorageSelectorResult)aResult).Device;
        }

        /// <summary>
        /// The marketplace stand-in sells nothing: the game stays in trial mode.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex aPlayerIndex)
        {
        }

        private class StorageSelectorResult : IAsyncResult
        {
            private ManualResetEvent iWaitHandle = new ManualResetEvent(true);

            public StorageSelectorResult(object aState, Storage.StorageDevice aDevice)
            {
                AsyncState = aState;
                Device = aDevice;
            }

            public Storage.StorageDevice Device { get; private set; }
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return iWaitHandle; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using RubbleTrouble.Menus;
using SolveLin.ScreenContol;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RubbleTrouble.Tests
{
    /// <summary>
    /// Runs the one real Game1 of the test process on a thread of its own (MonoGame's UI thread),
    /// frame by frame: tests hand it the work to do there and wait for the result.
    /// </summary>
    public static class GameHost
    {
        /// <summary>
        /// Work for the game thread, run in the order added; the one Game1 is shared by every test,
        /// which is why the assembly runs tests one at a time.
        /// </summary>
        private static readonly BlockingCollection<Action> sWork = new BlockingCollection<Action>();
        private static readonly object sStartLock = new object();
        private static Game1 sGame;
        private static string sStartedTo;

        static GameHost()
        {
            // Cleared at load, so ErrorLog shows only what this run wrote.
            File.Delete("error.log");
            // the thread must not touch this class's statics while this constructor runs
            BlockingCollection<Action> lWorkQueue = sWork;
            Thread lThread = new Thread(() => { foreach (Action lWork in lWorkQueue.GetConsumingEnumerable()) lWork(); });
            // A background thread, so the process can end while it waits on the queue.
            lThread.IsBackground = true;
            lThread.Start();
        }

        /// <summary>
        /// Starts the game once, whichever test comes first: frames until its first screen shows its menu
        /// </summary>
        private static void Start()
        {
            lock (sStartLock)
            {
                if (sGame == null)
                {
                    // Post, not Invoke: Invoke calls Start, which with sGame still null would
                    // start over without end.
                    sGame = Post(() => { Game1 lGame = new Game1(); lGame.RunOneFrame(); return lGame; });
                    // From here Invoke re-enters the lock on this thread and finds sGame set;
                    // after 300 frames it goes on either way, and StartedTo shows what was
                    // reached.
                    RunUntil(() => Menu(CurrentScreen) != null && Menu(CurrentScreen).MenuOptions.Count > 0, 300);
                    sStartedTo = Invoke(() => CurrentScreen.GetType().Name + ": " +
                        string.Join(", ", Menu(CurrentScreen).MenuOptions.Select(o => o.GetType().Name)) + "; music " + MediaPlayer.State);
                }
            }
        }

        /// <summary>
        /// What the game had started to: its first screen, that screen's menu and the music
        /// </summary>
        public static string StartedTo
        {
            get { Start(); return sStartedTo; }
        }

        private static Menu Menu(ScreenView aScreen)
        {
            // A private iMenu declared on a base type is not found; null when there is none.
            FieldInfo lField = aScreen.GetType().GetField("iMenu", BindingFlags.Instance | BindingFlags.NonPublic);
            return lField == null ? null : (Menu)lField.GetValue(aScreen);
        }

        public static Game1 Game
        {
            get { Start(); return sGame; }
        }

        public static T Invoke<T>(Func<T> aWork)
        {
            Start();
            return Post(aWork);
        }

        /// <summary>
        /// Never call from work already on the game thread: it would wait on itself forever.
        /// </summary>
        private static T Post<T>(Func<T> aWork)
        {
            T lResult = default(T);
            Exception lError = null;
            using (ManualResetEventSlim lDone = new ManualResetEventSlim())
            {
                sWork.Add(() =>
                {
                    // An exception, failed assertions included, is carried back and thrown on the
                    // calling thread, so the test fails and the game thread keeps running.
                    try { lResult = aWork(); }
                    catch (Exception aError) { lError = aError; }
                    lDone.Set();
                });
                lDone.Wait();
            }
            if (lError != null)
            {
                throw new InvalidOperationException("on the game thread", lError);
            }
            return lResult;
        }

        public static void Invoke(Action aWork)
        {
            Invoke(() => { aWork(); return 0; });
        }

        public static void RunFrames(int aFrames)
        {
            Invoke(() => { for (int i = 0; i < aFrames; i++) sGame.RunOneFrame(); });
        }

        /// <summary>
        /// Runs frames until the condition holds (checked on the game thread); false if it never did
        /// </summary>
        public static bool RunUntil(Func<bool> aCondition, int aMaxFrames)
        {
            return Invoke(() =>
            {
                // At most aMaxFrames frames; the condition is checked before each, and once more
                // for the result.
                for (int i = 0; i < aMaxFrames && !aCondition(); i++) sGame.RunOneFrame();
                return aCondition();
            });
        }

        public static ScreenView CurrentScreen
        {
            get { return Field<ScreenView>(sGame, "iCurrentScreen"); }
        }

        /// <summary>
        /// Shows the screen of that event id, as the game's menus do, once it is updating normally
        /// </summary>
        public static T ShowScreen<T>(int aEvent) where T : ScreenView
        {
            RunFrames(1);
            Invoke(() => CurrentScreen.TransitionEvent(aEvent));
            Assert.True(RunUntil(() => CurrentScreen is T && Field<object>(CurrentScreen, "iScreenState").ToString() == "eNormalUpdate", 600));
            return (T)CurrentScreen;
        }

        /// <summary>
        /// Holds a key down for some updates, as the window's key events would, then lets it go
        /// </summary>
        public static void Press(Keys aKey, int aFrames = 2)
        {
            // MonoGame's private list of keys held down; adding and removing a key here stands in
            // for the window's key events.
            List<Keys> lKeys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Invoke(() =>
            {
                // one update a frame while the key is down, however long the frames take to draw
                sGame.IsFixedTimeStep = false;
                // A frame without the key first, so the frames after see it newly pressed.
                sGame.RunOneFrame();
                lKeys.Add(aKey);
                for (int i = 0; i < aFrames; i++) sGame.RunOneFrame();
                lKeys.Remove(aKey);
                sGame.IsFixedTimeStep = true;
            });
            RunFrames(15);
        }

        /// <summary>
        /// The screen's menu in that field, once it updates normally (past its transition in)
        /// </summary>
        public static Menu ReadyMenu(object aScreen, string aField)
        {
            Menu lMenu = null;
            Assert.True(RunUntil(() => (lMenu = Field<Menu>(aScreen, aField)) != null &&
                Field<object>(lMenu, "iMenuState").ToString() == "eNormalUpdate", 300));
            return lMenu;
        }

        public static string ErrorLog
        {
            get { return File.Exists("error.log") ? File.ReadAllText("error.log") : ""; }
        }

        public static T Field<T>(object aObject, string aName)
        {
            // Walks up the base types, since GetField finds a base class's private field only on
            // that class; a field found nowhere throws.
            for (Type lType = aObject.GetType(); lType != null; lType = lType.BaseType)
            {
                FieldInfo lField = lType.GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (lField != null)
                {
                    return (T)lField.GetValue(aObject);
                }
            }
            throw new MissingFieldException(aObject.GetType().Name, aName);
        }
    }
}

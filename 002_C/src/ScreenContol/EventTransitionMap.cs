/*
 * A single shared table that maps integer event codes to the screens they lead to; ScreenView
 * looks events up here to choose the next screen.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SolveLin.ScreenContol
{
    public class EventTransitionMap
    {
        private static EventTransitionMap sEventMap;

        /// <summary>
        /// SortedList.Add throws ArgumentException on a duplicate event code, so each event can
        /// lead to only one screen.
        /// </summary>
        private SortedList<int, ScreenView> iEventTransitionList;

        private EventTransitionMap()
        {   
            iEventTransitionList = new SortedList<int, ScreenView>();
        }

        /// <summary>
        /// Lazily creates the single instance while holding a lock, so concurrent first calls share
        /// one table.
        /// </summary>
        public static EventTransitionMap GetInstance()
        {
            lock (typeof(EventTransitionMap))
            {
                if (sEventMap == null)
                {
                    sEventMap = new EventTransitionMap();
                }
                return sEventMap;
            }
        }

        public ScreenView GetScreenView(int aEvent)
        {
            ScreenView lScreen = null;
            // An unknown event leaves lScreen null, and callers treat null as "no transition".
            iEventTransitionList.TryGetValue(aEvent, out lScreen);
            return lScreen;
        }

        public void AddScreenView(int aEvent, ScreenView aScreenView)
        {
            iEventTransitionList.Add(aEvent, aScreenView);
        }
    }
}

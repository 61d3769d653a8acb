/*
 * Keeps running totals of game time in a shared, lazily created instance.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolveLin.Time
{
    public class PlayerTime
    {
        private static PlayerTime iPlayerTimeInstance;

        private TimeSpan iTotalElapsedTime;
        private TimeSpan iTotalRealTime;

        public TimeSpan ElapsedTime
        {
            get { return iTotalElapsedTime; }
        }
        public TimeSpan RealTime
        {
            get { return iTotalRealTime; }
        }

        /// <summary>
        /// The constructor is public, so separately created instances keep their own totals apart
        /// from the shared one.
        /// </summary>
        public PlayerTime()
        {
            iTotalElapsedTime = TimeSpan.Zero;
            iTotalRealTime = TimeSpan.Zero;
        }

        public static PlayerTime GetInstance()
        {
            lock (typeof(PlayerTime))
            {
                if (iPlayerTimeInstance == null)
                {
                    iPlayerTimeInstance = new PlayerTime();
                }

                return iPlayerTimeInstance;
            }
        }

        /// <summary>
        /// Both totals are increased by the same ElapsedGameTime on every call, so they stay equal.
        /// </summary>
        public void IncrementTime(GameTime aTime)
        {
            iTotalRealTime += aTime.ElapsedGameTime;
            iTotalElapsedTime += aTime.ElapsedGameTime;
        }
    }
}

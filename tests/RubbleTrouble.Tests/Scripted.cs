/*
 * Holds the test helpers. ScriptedControl hands a queued list of moves and presses to whatever
 * reads it, and TestLevel builds a demo-style level from rows of text. The queue is locked on
 * every access, so the test can add steps and count Pending while the game is reading them.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RubbleTrouble.Controls;
using RubbleTrouble.Levels;

namespace RubbleTrouble.Tests
{
    /// <summary>
    /// A selector control that the test scripts: each call hands out the next step, then nothing
    /// </summary>
    public class ScriptedControl : SelectorControl
    {
        private readonly Queue<KeyValuePair<MovementDirectionType, ButtonSelectionType>> iSteps =
            new Queue<KeyValuePair<MovementDirectionType, ButtonSelectionType>>();

        public int Pending
        {
            // Pending counts the idle steps that Add puts in, as well as the real ones.
            get { lock (iSteps) return iSteps.Count; }
        }

        public void Add(MovementDirectionType aDirection, ButtonSelectionType aButton = ButtonSelectionType.NULL, int aTimes = 1)
        {
            lock (iSteps)
            {
                for (int i = 0; i < aTimes; i++)
                {
                    iSteps.Enqueue(new KeyValuePair<MovementDirectionType, ButtonSelectionType>(aDirection, aButton));
                    // Every queued step is followed by an idle NULL/NULL step, so each one reaches
                    // the reader as its own input. Add(EAST, NULL, 3) queues six entries.
                    iSteps.Enqueue(new KeyValuePair<MovementDirectionType, ButtonSelectionType>(MovementDirectionType.NULL, ButtonSelectionType.NULL));
                }
            }
        }

        public void Press(ButtonSelectionType aButton)
        {
            Add(MovementDirectionType.NULL, aButton);
        }

        public override void GetMovement(GameTime aGameTime, ref MovementDirectionType aDirection, ref ButtonSelectionType aButton)
        {
            // Once the queue is empty, every read gives NULL direction and NULL button.
            aDirection = MovementDirectionType.NULL;
            aButton = ButtonSelectionType.NULL;
            lock (iSteps)
            {
                if (iSteps.Count > 0)
                {
                    KeyValuePair<MovementDirectionType, ButtonSelectionType> lStep = iSteps.Dequeue();
                    aDirection = lStep.Key;
                    aButton = lStep.Value;
                }
            }
        }
    }

    /// <summary>
    /// A level of the test's own rows (a demo-style level: no timer, no spawning, no selector)
    /// </summary>
    public class TestLevel : Level
    {
        /// <summary>
        /// DefineLevelData reads whatever rows the latest Create stored, so each Create replaces
        /// the rows for every level built after it.
        /// </summary>
        private static string[] sRows;

        private TestLevel()
            : base(null, null, null)
        {
        }

        public static TestLevel Create(params string[] aRows)
        {
            // The rows are stored before the constructor runs, so they are in place when
            // DefineLevelData is called.
            sRows = aRows;
            return new TestLevel();
        }

        protected override LevelType DefineLevelData()
        {
            return new LevelType("Test", null, LevelStyleType.DEMO, LevelObjectiveType.CLEAR_THE_SCREEN,
                100, 0, 0, 100, "S", 0, 0, 0, sRows);
        }
    }
}

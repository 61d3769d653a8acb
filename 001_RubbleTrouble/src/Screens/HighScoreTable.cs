/*
 * Keeps a top-ten high score table in a sorted list whose keys are negated scores, so enumeration
 * runs from the highest score down. Each key holds the names that share that score, in the order
 * they were added. Add tracks the highest and lowest scores and trims the table back to ten names
 * through RemoveLastScore, which then works out those bounds again. Save and load write and read
 * score and name pairs in the game's storage container, and neither does anything in trial mode. A
 * load that leaves the table empty fills it with ten default entries.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RubbleTrouble.Screens
{
    public class NamesList: List<String>
    {
        public NamesList() : base() { }
    }

    /// <summary>
    /// Example: scores 500 and 300 become keys -500 and -300. Ascending key order then lists 500
    /// first.
    /// </summary>
    public class HighScoreTable : SortedList<int, NamesList>
    {
        private const string sHighScoreTableName = "hst.dat";
        /// <summary>
        /// This limit counts names, not distinct scores. Two names with the same score use two of
        /// the ten places.
        /// </summary>
        private const int iMaximumEntries = 10;
        private int iHighestScore = 0;
        private int iLowestScore = int.MaxValue;

        public HighScoreTable() { }

        private int NegateScore(int aScore)
        {
            return aScore * -1;
        }

        /// <summary>
        /// Adds up the sizes of every name list. It runs on each Add and each NewHighScore call.
        /// </summary>
        public int CountEntries()
        {
            int count = 0;
            foreach (KeyValuePair<int, NamesList> kvp in this)
            {
                foreach (String s in kvp.Value)
                {
                    ++count;
                }
            }

            return count;
        }

        /// <summary>
        /// Replaces every matching name under every score, not only the first match.
        /// </summary>
        public void RenameName(string aName, string aToName)
        {
            foreach (KeyValuePair<int, NamesList> kvp in this)
            {
                for (int i = 0; i < kvp.Value.Count; i++)
                {
                    if (kvp.Value[i] == aName)
                    {
                        kvp.Value[i] = aToName;
                    }
                }
            }
        }

        /// <summary>
        /// The table keeps to ten names or fewer. The eleventh name removes the most recently added
        /// name with the lowest score, and that may be the name just added.
        /// </summary>
        public void Add(int aScore, String aName)
        {
            iHighestScore = Math.Max(iHighestScore, aScore);
            iLowestScore = Math.Min(iLowestScore, aScore);

            int key = NegateScore(aScore);

            if (ContainsKey(key))
            {
                NamesList namesList = this[key];
                namesList.Add(aName);
            }
            else
            {
                NamesList namesList = new NamesList();
                namesList.Add(aName);
                // This Add resolves to the base SortedList.Add(int, NamesList), because the
                // argument is a NamesList rather than a String.
                Add(key, namesList);
            }

            // Example: ten names are stored and the lowest score, 290000, has two names. Adding
            // 300000 makes eleven, so the second 290000 name is removed.
            if (CountEntries() > iMaximumEntries)
            {
                RemoveLastScore();
            }
        }

        /// <summary>
        /// The lowest score must be present as a key. On an empty table iLowestScore is
        /// int.MaxValue, and the indexer throws KeyNotFoundException.
        /// </summary>
        public void RemoveLastScore()
        {
            int keyToRemove = NegateScore(iLowestScore);

            // If the lowest score has only one name, the whole key is dropped so no empty name
            // list is left behind.
            if (this[keyToRemove].Count <= 1)
            {
                Remove(keyToRemove);
            }
            else
            {
                NamesList namesList = this[keyToRemove];
                int index = namesList.Count - 1;
                namesList.RemoveAt(index);
            }

            // Works the bounds out again from the remaining keys. Math.Abs turns each negated key
            // back into its score.
            iHighestScore = 0;
            iLowestScore = int.MaxValue;
            foreach (KeyValuePair<int, NamesList> kvp in this)
            {
                iHighestScore = Math.Max(iHighestScore, Math.Abs(kvp.Key));
                iLowestScore = Math.Min(iLowestScore, Math.Abs(kvp.Key));
            }
        }

        public bool NewHighScore(int aScore)
        {
            bool bNewHighScore = false;

            // While fewer than ten names are stored, any score qualifies.
            if (CountEntries() < iMaximumEntries)
                return true;

            // A score has to be strictly greater than some stored score. Equalling the lowest
            // score does not count.
            foreach (KeyValuePair<int, NamesList> kvp in this)
            {
                if (Math.Abs(kvp.Key) < aScore)
                {
                    bNewHighScore = true;
                    break;
                }
            }

            return bNewHighScore;
        }

        public void SaveHighScoreTable()
        {
            // In trial mode nothing is written, and the file left from an earlier run stays as it
            // was.
            if (SolveLin.Services.GameServicesObjects.GetInstance().TrialMode)
                return;

            string highScoreFileName = null;
            Microsoft.Xna.Framework.Storage.StorageContainer container = null;
            Game1 gameObject = (Game1)SolveLin.Services.GameServicesObjects.GetInstance().Game;

            // A file name is only formed when a storage device is set and connected. Otherwise
            // nothing is written, but the finally block still runs.
            if (gameObject.StoreDevice != null)
            {
                if (gameObject.StoreDevice.IsConnected)
                {
                    container = gameObject.StoreDevice.OpenContainer(Game1.iContainer);
                    highScoreFileName = Path.Combine(container.Path, sHighScoreTableName);
                }
            }

            try
            {
                if (highScoreFileName != null)
                {
                    FileStream highScoreFile = File.Create(highScoreFileName);
                    BinaryWriter Writer = new BinaryWriter(highScoreFile);

                    try
                    {
                        // The format is one Int32 score followed by a length-prefixed string for
                        // each name, written from the highest score down. LoadHighScoreTable reads
                        // it back in the same order.
                        foreach (KeyValuePair<int, NamesList> kvp in this)
                        {
                            int score = Math.Abs(kvp.Key);

                            foreach (String name in kvp.Value)
                            {
                                Writer.Write(score);
                                Writer.Write(name);
                            }
                        }
                    }
                    finally
                    {
                        Writer.Close();
                        highScoreFile.Close();
                    }
                }
            }
            finally
            {
                // The container is opened before the try block, so it is disposed here even when
                // writing fails.
                if (container != null)
                {
                    container.Dispose();
                }
            }
        }

        public void LoadHighScoreTable()
        {
            if (SolveLin.Services.GameServicesObjects.GetInstance().TrialMode)
                return;

            string highScoreFileName = null;
            Microsoft.Xna.Framework.Storage.StorageContainer container = null;
            Game1 gameObject = (Game1)SolveLin.Services.GameServicesObjects.GetInstance().Game;

            if (gameObject.StoreDevice != null)
            {
                if (gameObject.StoreDevice.IsConnected)
                {
                    container = gameObject.StoreDevice.OpenContainer(Game1.iContainer);
                    highScoreFileName = Path.Combine(container.Path, sHighScoreTableName);
                }
            }

            if (highScoreFileName != null)
            {
                if (File.Exists(highScoreFileName))
                {
                    FileStream highScoreFile = File.OpenRead(highScoreFileName);
                    BinaryReader Reader = new BinaryReader(highScoreFile);
                    // The table and its bounds are reset only when a file exists. Without a file,
                    // the entries already in memory are kept.
                    this.Clear();
                    iHighestScore = 0;
                    iLowestScore = int.MaxValue;

                    try
                    {
                        // Each pair is re-added through Add, which sorts the entries again and
                        // applies the ten-name limit.
                        while (Reader.BaseStream.Position < Reader.BaseStream.Length)
                        {
                            int score = Reader.ReadInt32();
                            string name = Reader.ReadString();

                            this.Add(score, name);
                        }
                    }
                    catch
                    {
                        // the file is closed before it can be deleted
                        Reader.Close();
                        highScoreFile.Close();
                        // Any read error deletes the file, so a damaged file is not read on the
                        // next load. Pairs read before the error stay in the table.
                        File.Delete(highScoreFileName);
                    }
                    finally
                    {
                        Reader.Close();
                        highScoreFile.Close();
                    }
                }

                if (container != null)
                {
                    container.Dispose();
                }
            }

            // Hack to make sure initially the table cannot be empty if we want a record
            if (CountEntries() == 0)
            {
                // These defaults are used only when nothing was loaded. Each goes through Add, so
                // the bounds are set too. Trial mode returns before this point, so in trial mode
                // the table can stay empty.
                Add(500000, "Alex Marsh");
                Add(500000, "Sam Finch");
                Add(450000, "Robin Finch");
                Add(400000, "Casey Finch");
                Add(390000, "Alex Marsh");
                Add(390000, "Sam Finch");
                Add(350000, "Robin Finch");
                Add(300000, "Casey Finch");
                Add(290000, "Alex Marsh");
                Add(290000, "Sam Finch");
            }
        }
    }
}

using System;
using System.IO;

namespace SolveLin.ExceptionLogger
{
    /// <summary>
    /// Appends the exceptions that the game catches to a log file.
    /// </summary>
    public class ExceptionLogger
    {
        private string iFileName;

        public ExceptionLogger(string aFileName)
        {
            iFileName = aFileName;
        }

        /// <summary>
        /// Writes the time, the place and the exception to the end of the log file
        /// </summary>
        /// <param name="aWhere">where the exception was caught</param>
        /// <param name="aException">the exception</param>
        public void LogException(string aWhere, Exception aException)
        {
            // The "u" format gives a sortable time stamp; the exception is written through its
            // ToString, with type, message and stack trace.
            File.AppendAllText(iFileName, DateTime.Now.ToString("u") + " " + aWhere + ": " + aException + Environment.NewLine);
        }
    }
}

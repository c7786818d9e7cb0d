// Stand-in for the LITS engine (LITScore), which can't be had: written for LifeCycles from its callers.
using System;
using System.IO;

namespace LITScore
{
    /// <summary>
    /// The engine's log file.
    /// </summary>
    public static class Log
    {
        private static StreamWriter m_Writer;

        /// <summary>
        /// Creates or opens the log file; with append false an old log is overwritten.
        /// </summary>
        public static void Open (string file, bool append)
        {
            Close ();
            m_Writer = new StreamWriter (file, append);
            m_Writer.AutoFlush = true;
            Write ("Log opened");
        }

        /// <summary>
        /// Closes the log file.
        /// </summary>
        public static void Close ()
        {
            if (m_Writer != null)
            {
                m_Writer.Close ();
                m_Writer = null;
            }
        }

        /// <summary>
        /// Writes one of the engine's messages, when the log is open.
        /// </summary>
        internal static void Write (string message)
        {
            if (m_Writer != null)
            {
                m_Writer.WriteLine ("[{0:HH:mm:ss}] {1}", DateTime.Now, message);
            }
        }
    }
}

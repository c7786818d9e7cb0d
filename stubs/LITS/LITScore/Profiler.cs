// Stand-in for the LITS engine (LITScore), which can't be had: written for LifeCycles from its callers.
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace LITScore
{
    /// <summary>
    /// Times the rounds of a loop and the named parts within each round.
    /// </summary>
    public class Profiler
    {
        private readonly List<string> m_Names = new List<string> ();
        private readonly Dictionary<string, Stopwatch> m_Parts = new Dictionary<string, Stopwatch> ();
        private ProfilerResult m_Result = ProfilerResult.Empty;
        private readonly Stopwatch m_Round = new Stopwatch ();

        /// <summary>
        /// Gets the result of the last round, <see cref="ProfilerResult.Empty"/> before the first.
        /// </summary>
        public ProfilerResult Result => m_Result;

        /// <summary>
        /// Starts timing a new round.
        /// </summary>
        public void StartRound (string name)
        {
            m_Names.Clear ();
            m_Parts.Clear ();
            m_Round.Restart ();
        }

        /// <summary>
        /// Starts or resumes timing a part of the round.
        /// </summary>
        public void StartSubprofiler (string name)
        {
            if (!m_Parts.ContainsKey (name))
            {
                m_Names.Add (name);
                m_Parts[name] = new Stopwatch ();
            }
            m_Parts[name].Start ();
        }

        /// <summary>
        /// Stops timing a part of the round.
        /// </summary>
        public void EndSubprofiler (string name)
        {
            m_Parts[name].Stop ();
        }

        /// <summary>
        /// Ends the round and gives its times.
        /// </summary>
        public ProfilerResult EndRound ()
        {
            m_Round.Stop ();
            StringBuilder text = new StringBuilder ();
            foreach (string name in m_Names)
            {
                text.AppendFormat ("{0}: {1:F2} ms\r\n", name, m_Parts[name].Elapsed.TotalMilliseconds);
            }
            m_Result = new ProfilerResult (m_Round.Elapsed.TotalMilliseconds, text.ToString ().TrimEnd ());
            return m_Result;
        }
    }

    /// <summary>
    /// The times of one <see cref="Profiler"/> round.
    /// </summary>
    public class ProfilerResult
    {
        /// <summary>
        /// A result without times, for before the first round.
        /// </summary>
        public static readonly ProfilerResult Empty = new ProfilerResult (0, "");

        private readonly double m_NeededTime;
        private readonly string m_Text;

        internal ProfilerResult (double neededTime, string text)
        {
            m_NeededTime = neededTime;
            m_Text = text;
        }

        /// <summary>
        /// Gets the round's time in milliseconds.
        /// </summary>
        public double NeededTime => m_NeededTime;

        /// <summary>
        /// Gives a line per part with its milliseconds.
        /// </summary>
        public override string ToString ()
        {
            return m_Text;
        }
    }
}

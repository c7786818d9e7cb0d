// Stand-in for the LITS engine (LITScore), which can't be had: written for LifeCycles from its callers.
using System;

namespace LITScore.EventArg
{
    /// <summary>
    /// Asks the handlers whether a new text may be taken; any of them may refuse it.
    /// </summary>
    public class ValidationEventArgs : EventArgs
    {
        private readonly string m_Text;
        private bool m_Valid = true;

        /// <summary>
        /// Creates the arguments for the text asked for.
        /// </summary>
        public ValidationEventArgs (string text)
        {
            m_Text = text;
        }

        /// <summary>
        /// Gets the text asked for.
        /// </summary>
        public string Text => m_Text;

        /// <summary>
        /// Gets/sets whether the text may be taken; set it false to refuse it.
        /// </summary>
        public bool Valid { get => m_Valid; set => m_Valid = value; }
    }
}

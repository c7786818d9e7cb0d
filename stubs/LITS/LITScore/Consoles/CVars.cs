// Stand-in for the LITS engine (LITScore), which can't be had: written for LifeCycles from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using LITScore.Helpers;

namespace LITScore.Consoles
{
    /// <summary>
    /// The engine's named settings, read from config files or given defaults.
    /// </summary>
    public static class CVars
    {
        private static readonly Dictionary<string, string> m_Values = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Sets a value only where none is set yet, so that a config file wins over the defaults.
        /// </summary>
        public static void SetDefault (string name, object value)
        {
            if (!m_Values.ContainsKey (name))
            {
                Set (name, Convert.ToString (value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets a value, or null where none is set.
        /// </summary>
        public static string Get (string name)
        {
            string value;
            return m_Values.TryGetValue (name, out value) ? value : null;
        }

        /// <summary>
        /// Gets a value as a number, 0 where it isn't one.
        /// </summary>
        public static int GetInt (string name)
        {
            return Utils.ParseI (Get (name));
        }

        internal static void Set (string name, string value)
        {
            m_Values[name] = value;
        }
    }
}

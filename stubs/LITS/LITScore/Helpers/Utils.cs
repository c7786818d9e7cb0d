// Stand-in for the LITS engine (LITScore), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;

namespace LITScore.Helpers
{
    /// <summary>
    /// Small helpers shared by the engine and its games.
    /// </summary>
    public static class Utils
    {
        private static readonly Random m_Random = new Random ();

        /// <summary>
        /// Gets the one shared random number generator.
        /// </summary>
        public static Random Random => m_Random;

        /// <summary>
        /// Keeps a value within min and max.
        /// </summary>
        public static int Clip (int value, int min, int max)
        {
            return Math.Max (min, Math.Min (max, value));
        }

        /// <summary>
        /// Is true with the given chance in percent.
        /// </summary>
        public static bool Chance (float percent)
        {
            return m_Random.NextDouble () * 100 < percent;
        }

        /// <summary>
        /// Is true with the given chance per mille.
        /// </summary>
        public static bool ChanceP (float permille)
        {
            return m_Random.NextDouble () * 1000 < permille;
        }

        /// <summary>
        /// Parses a whole number, 0 where the text isn't one.
        /// </summary>
        public static int ParseI (string text)
        {
            int value;
            return int.TryParse (text, out value) ? value : 0;
        }

        /// <summary>
        /// Gets the distance between two points.
        /// </summary>
        public static float GetDistance (PointF a, PointF b)
        {
            float dx = a.X - b.X;
            float dy = a.Y - b.Y;
            return (float) Math.Sqrt (dx * dx + dy * dy);
        }
    }
}

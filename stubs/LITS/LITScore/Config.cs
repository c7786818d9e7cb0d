// Stand-in for the LITS engine (LITScore), which can't be had: written for LifeCycles from its callers.
using System.IO;
using LITScore.Consoles;

namespace LITScore
{
    /// <summary>
    /// Reads config files into the <see cref="CVars"/>.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Reads a file of one <c>name value</c> a line into the <see cref="CVars"/>.
        /// A missing file is no error: the defaults stand.
        /// </summary>
        public static void Load (string file)
        {
            if (!File.Exists (file))
            {
                Log.Write ("Config " + file + " not found, the defaults stand");
                return;
            }

            foreach (string line in File.ReadAllLines (file))
            {
                string text = line.Trim ();
                int split = text.IndexOfAny (new char[] { ' ', '\t' });
                if (split > 0)
                {
                    CVars.Set (text.Substring (0, split), text.Substring (split + 1).Trim ());
                }
            }

            Log.Write ("Config " + file + " read");
        }
    }
}

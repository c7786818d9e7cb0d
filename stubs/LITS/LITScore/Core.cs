// Stand-in for the LITS engine (LITScore), which can't be had: written for LifeCycles from its callers.
namespace LITScore
{
    /// <summary>
    /// Starts and stops the engine and names its version.
    /// </summary>
    public static class Core
    {
        /// <summary>
        /// Starts the engine. This stand-in keeps its state in <see cref="Log"/> and the CVars,
        /// which set themselves up, so there is nothing more to do here.
        /// </summary>
        public static void Init ()
        {
        }

        /// <summary>
        /// Stops the engine; the counterpart of <see cref="Init"/>.
        /// </summary>
        public static void Deinit ()
        {
        }

        /// <summary>
        /// Gets the engine's name and version.
        /// </summary>
        public static string GetVersionString ()
        {
            return "LITS Engine " + typeof (Core).Assembly.GetName ().Version;
        }
    }
}

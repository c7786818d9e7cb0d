/*
 * Starts LifeCycles.exe under mono as a separate process in a new, empty temporary folder that
 * holds only an lc.cfg file. After 8 seconds it checks that the process is still running and that
 * lc.log in that folder records reading the config. The process is killed whether or not the
 * checks pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace LifeCycles.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartedUnderMonoTheProgramStaysUpAndLogsTheConfigItRead ()
        {
            string dir = Path.Combine (Path.GetTempPath (), "lc-start-" + Guid.NewGuid ().ToString ("N"));
            Directory.CreateDirectory (dir);
            // A config with a single setting gives the program a file whose reading must appear in
            // the log.
            File.WriteAllText (Path.Combine (dir, "lc.cfg"), "graphic.width 1000\n");

            // The path to the executable is quoted so that a base directory containing spaces
            // still reaches mono as one argument.
            ProcessStartInfo info = new ProcessStartInfo ("mono", "\"" + Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "LifeCycles.exe") + "\"");
            // The program runs in this folder, so lc.cfg is found there and lc.log is written
            // there.
            info.WorkingDirectory = dir;
            info.UseShellExecute = false;
            Process process = Process.Start (info);
            try
            {
                Thread.Sleep (8000);
                Assert.False (process.HasExited);
                string log = File.ReadAllText (Path.Combine (dir, "lc.log"));
                Assert.Contains ("Config lc.cfg read", log);
            }
            finally
            {
                Process.GetProcessById (process.Id).Kill ();
                process.WaitForExit ();
            }
        }
    }
}

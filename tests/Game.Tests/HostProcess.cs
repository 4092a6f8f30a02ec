/*
 * Locates the built host next to the solution, runs it on a save with a command script, and cuts
 * its output into the screens that each show printed. A test calls NewSave for a fresh path, Run
 * with semicolon-separated commands, and then Shows or Label on the output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
    // Starts the program as a player does (the host built beside the tests), types commands and
    // returns what it printed.
    public static class HostProcess
    {
        public static string Root()
        {
            // Climbs one folder at a time to the folder that holds Game.slnx. TrimEnd stops a
            // trailing slash from making GetDirectoryName return the same folder.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        static string HostDll()
        {
            string config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
            return Path.Combine(Root(), "host", "bin", config, "net10.0", "Host.dll");
        }

        public static string NewSave()
        {
            // Returns only a path and does not create the file, so a test that writes nothing
            // starts the host without a save file.
            return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".save.txt");
        }

        public static string Run(string save, string commands, string extraArgs = "")
        {
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + HostDll() + "\" --save \"" + save + "\" " + extraArgs)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            using (Process p = Process.Start(psi))
            {
                // The added quit ends the session, and closing stdin afterwards gives the host the
                // end of input.
                p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
                p.StandardInput.Close();
                // Stderr is drained in the background while stdout is read, so neither pipe can
                // fill up and stall the host.
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception("host exited " + p.ExitCode + ": " + err.Result);
                return output;
            }
        }

        // What each show printed, in order.
        public static string[] Shows(string output)
        {
            // Skip(1) drops whatever was printed before the first show.
            return output.Split("screen:\n").Skip(1).ToArray();
        }

        // The text a label shows, from show's "path: text" lines.
        public static string Label(string output, string pathEnd)
        {
            string line = output.Split('\n').LastOrDefault(l => l.Contains(pathEnd + ": "));
            return line == null ? null : line.Substring(line.IndexOf(pathEnd + ": ") + pathEnd.Length + 2).Trim();
        }
    }
}

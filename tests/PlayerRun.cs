using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Starts the player as the README does, feeds it commands on standard input and returns what
    /// it printed. Each run gets its own data folder unless one is given.
    /// </summary>
    public static class PlayerRun
    {
        public static string NewDataFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "fruit-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Run(string commands, string data = null, bool debug = false)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" --data \"" + (data ?? NewDataFolder()) + "\"" + (debug ? " --debug" : ""))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(commands);
                process.StandardInput.Close();
                if (!process.WaitForExit(120000))
                    process.Kill();
                return output.Result;
            }
        }
    }
}

// Runs the start program in a fresh process (the game keeps static state) with its own GAME_DATA_DIR,
// pipes a script of player commands into it and returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public static class HostRun
{
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>The start program, its standard input and output redirected.</summary>
    public static Process Start(string dataDir)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["GAME_DATA_DIR"] = dataDir;
        return Process.Start(info);
    }

    public static string Run(string script, string dataDir = null)
    {
        using (Process p = Start(dataDir ?? NewDataDir()))
        {
            p.StandardInput.Write(script.Replace("\r", ""));
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(120000), "the program did not end");
            Assert.True(p.ExitCode == 0, "exit code " + p.ExitCode + "\n" + output);
            return output;
        }
    }
}

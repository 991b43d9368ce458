// The start program in a fresh process, driven a few commands at a time: each Send returns what the
// commands printed, up to a `sync` line (an unknown command, which the player answers at once).
using System;
using System.Diagnostics;
using System.Text;
using Xunit;

public sealed class HostSession : IDisposable
{
    readonly Process process;
    public readonly StringBuilder Output = new StringBuilder();

    public HostSession(string dataDir)
    {
        process = HostRun.Start(dataDir);
    }

    public string Send(string commands)
    {
        process.StandardInput.Write(commands + "sync\n");
        process.StandardInput.Flush();
        var text = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && line != "unknown command: sync") text.Append(line).Append('\n');
        Assert.True(line != null, "the program ended early\n" + Output + text);
        Output.Append(text);
        return text.ToString();
    }

    public void Dispose()
    {
        process.StandardInput.Close();
        Output.Append(process.StandardOutput.ReadToEnd());
        process.WaitForExit(60000);
        process.Dispose();
    }
}

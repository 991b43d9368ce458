// Reads the board out of a `dump Board/Grid`: which cells hold a seed, by column.
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class Board
{
    /// <summary>The number of seeds in each column of the first grid dump in the output.</summary>
    public static Dictionary<int, int> SeedsPerColumn(string output)
    {
        var seeds = new Dictionary<int, int>();
        int col = -1, start = output.IndexOf("Grid\n");
        foreach (string line in output.Substring(start + 5).Split('\n'))
        {
            if (!line.StartsWith("  ")) break;
            Match m = Regex.Match(line, @"^    Col(\d+) \[");
            if (m.Success) { col = int.Parse(m.Groups[1].Value); if (!seeds.ContainsKey(col)) seeds[col] = 0; }
            else if (line.StartsWith("      Seed [")) seeds[col]++;
        }
        return seeds;
    }
}

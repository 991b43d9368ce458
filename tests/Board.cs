// Reads the board out of a `dump Board/Grid` (each cell's seed colour and star flower) and finds a path of
// same-coloured seeds in the form of a named target shape, in any turn or mirror image.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class Board
{
    /// <summary>The colour of the seed in each cell (row, column); cells without a seed are missing.</summary>
    public readonly Dictionary<(int row, int col), int> Seeds = new Dictionary<(int, int), int>();
    /// <summary>The cells whose seed carries a star flower.</summary>
    public readonly HashSet<(int row, int col)> Stars = new HashSet<(int, int)>();
    public readonly int Columns;

    /// <summary>The first grid in the output (a dump of Board/Grid or of Board): each cell shows its seed.</summary>
    public Board(string output)
    {
        Match grid = Regex.Match(output, "^( *)Grid\n", RegexOptions.Multiline);
        Assert(grid.Success, "no grid dump");
        string indent = grid.Groups[1].Value + "  ";
        int row = -1;
        var cols = new HashSet<int>();
        foreach (string line in output.Substring(grid.Index + grid.Length).Split('\n'))
        {
            if (!line.StartsWith(indent)) break;
            Match m;
            if ((m = Regex.Match(line, "^" + indent + @"Row(\d+)$")).Success) row = int.Parse(m.Groups[1].Value);
            else if ((m = Regex.Match(line, "^" + indent + @"  Col(\d+) \[.*XBackground(?: seed=(\d+)( star)?)?\]")).Success)
            {
                int col = int.Parse(m.Groups[1].Value);
                cols.Add(col);
                if (m.Groups[2].Success) Seeds[(row, col)] = int.Parse(m.Groups[2].Value);
                if (m.Groups[3].Success) Stars.Add((row, col));
            }
        }
        Columns = cols.Count;
    }

    Board(Board from) { Seeds = new Dictionary<(int, int), int>(from.Seeds); Columns = from.Columns; }

    /// <summary>This board with one more seed of that colour on top of the column.</summary>
    public Board With(int col, int colour) { var b = new Board(this); b.Seeds[(InColumn(col), col)] = colour; return b; }

    public int InColumn(int col) { return Seeds.Keys.Count(k => k.col == col); }

    /// <summary>Whether every column's seeds stand on one another from the bottom row up.</summary>
    public bool Settled() { return Seeds.Keys.All(k => k.row == 0 || Seeds.ContainsKey((k.row - 1, k.col))); }

    static readonly (int, int)[] Steps = { (0, 1), (1, 0), (0, -1), (-1, 0) };

    /// <summary>The turns a shape's path takes, as step-direction changes: 0 straight on, 1 a right
    /// angle (either way), and for the square the way back.</summary>
    static bool Fits(string shape, List<int> dirs)
    {
        bool Turn(int a, int b) { return (a + b) % 2 == 1; }
        switch (shape)
        {
            case "Dash": return dirs.Count == 1;
            case "3Line": return dirs.Count == 2 && dirs[0] == dirs[1];
            case "Line": return dirs.Count == 3 && dirs.All(d => d == dirs[0]);
            case "Corner": return dirs.Count == 2 && Turn(dirs[0], dirs[1]);
            case "L": return dirs.Count == 3 && Turn(dirs[0], dirs[2]) && (dirs[0] == dirs[1] || dirs[1] == dirs[2]);
            case "Z": return dirs.Count == 3 && dirs[0] == dirs[2] && Turn(dirs[0], dirs[1]);
            case "Square": return dirs.Count == 3 && Turn(dirs[0], dirs[1]) && dirs[2] == (dirs[0] + 2) % 4;
        }
        throw new ArgumentException("unknown shape " + shape);
    }

    /// <summary>A path of same-coloured seeds in the form of the shape (and, if asked, through a star), or null.</summary>
    public List<(int row, int col)> Find(string shape, Func<int, bool> colourAllowed = null, bool throughStar = false)
    {
        foreach (var start in Seeds.Keys.OrderBy(k => k))
        {
            if (colourAllowed != null && !colourAllowed(Seeds[start])) continue;
            var path = Walk(shape, new List<(int, int)> { start }, new List<int>(), throughStar);
            if (path != null) return path;
        }
        return null;
    }

    List<(int, int)> Walk(string shape, List<(int, int)> path, List<int> dirs, bool throughStar)
    {
        if (dirs.Count > 0 && Fits(shape, dirs)) return !throughStar || path.Any(Stars.Contains) ? path : null;
        if (dirs.Count == 3) return null;
        var (r, c) = path[path.Count - 1];
        for (int d = 0; d < 4; d++)
        {
            var next = (r + Steps[d].Item1, c + Steps[d].Item2);
            if (!Seeds.TryGetValue(next, out int colour) || colour != Seeds[path[0]] || path.Contains(next)) continue;
            var found = Walk(shape, new List<(int, int)>(path) { next }, new List<int>(dirs) { d }, throughStar);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>The target shape's name in a `dump RoundUI/TargetShape` (or of RoundUI).</summary>
    public static string TargetShape(string dump) { return Regex.Match(dump, "Name \\[Text \"(\\w+)\"\\]").Groups[1].Value; }

    /// <summary>The player's commands that trace a path: press, a drag through each cell, release.</summary>
    public static string Trace(List<(int row, int col)> path)
    {
        string Cell((int row, int col) p) { return "Board/Grid/Row" + p.row + "/Col" + p.col; }
        return "press " + Cell(path[0]) + "\nframes 3\n" + string.Concat(path.Skip(1).Select(p => "drag " + Cell(p) + "\nframes 3\n")) + "release\n";
    }

    static void Assert(bool ok, string message) { if (!ok) throw new InvalidOperationException(message); }
}

// Plays a round as a player would: traces the target shape where same-coloured seeds allow it (in
// the allowed colours, through a star flower first), and otherwise throws the next seed where it helps most.
using System;
using System.Linq;
using System.Text.RegularExpressions;

public static class Bot
{
    public const int Rows = 5;

    /// <summary>Plays until the level is won or failed, or no move is left. A path in a colour whose goal
    /// is not met yet comes first.</summary>
    public static void Play(HostSession session, Func<int, bool> colourAllowed, int maxMoves = 150)
    {
        for (int move = 0; move < maxMoves; move++)
        {
            string all = session.Output.ToString();
            if (all.Contains("Analytics: LevelWin") || all.Contains("Analytics: LevelFailed")) return;
            string look = session.Send("dump Board\ndump RoundUI/TargetShape\ndump Statues\n");
            if (!look.Contains("Grid\n")) return;
            var board = new Board(look);
            string shape = Board.TargetShape(look);
            string[] statues = { "Red", "Blue", "Purple", "Green" };
            bool Needed(int c) { return colourAllowed(c) && !Regex.IsMatch(look, "\n  " + statues[c] + " \\[Animator [^\\]]*complete=True"); }
            var path = board.Find(shape, colourAllowed, true) ?? board.Find(shape, Needed) ?? board.Find(shape, colourAllowed);
            if (path != null) { session.Send(Board.Trace(path) + "wait 3\n"); continue; }
            Match next = Regex.Match(look, "Board \\[XManager next=(\\d+)");
            if (!next.Success) { session.Send("wait 1\n"); continue; }
            int colour = int.Parse(next.Groups[1].Value);
            var open = Enumerable.Range(0, board.Columns).Where(c => board.InColumn(c) < Rows).ToList();
            if (open.Count == 0) return;
            int Alike(int c) { int r = board.InColumn(c); return new[] { (r - 1, c), (r, c - 1), (r, c + 1) }.Count(p => board.Seeds.TryGetValue(p, out int k) && k == colour); }
            int column = open.Where(c => board.With(c, colour).Find(shape, colourAllowed) != null).DefaultIfEmpty(
                colourAllowed(colour) ? open.OrderByDescending(Alike).First() : open.Last()).First();
            session.Send("press Board/Grid/Row" + (Rows - 1) + "/Col" + column + "\nrelease\nwait 2\n");
        }
    }
}

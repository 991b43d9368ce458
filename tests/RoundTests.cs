/*
 * Plays levels through the command interface and reads the board back with Board, built from a
 * dump text. Board gives seeds keyed by (row, column), seed counts per column and a path for a
 * named target shape. Level runs the intro once, saves a world 0 level as unlocked, and returns
 * commands that reach that level on a second start. TraceTests.OpenLevel sends those commands into
 * a HostSession, so a test can dump, act and dump again in the same process. The tests compare
 * seed counts, swipe counters, statue goal counts and flags printed in dumps.
 */
using System.Linq;
using Xunit;

public class RoundTests
{
    /// <summary>Opens world 0 and its level 2 (saved as unlocked): three colours, targets of 3, 16 swipes.</summary>
    public static string Level2(string dir) { return Level(dir, 2); }

    /// <summary>Saves world 0's level as unlocked; the commands that then open it from the start.</summary>
    public static string Level(string dir, int level)
    {
        // The first run creates a save holding the language, so the returned commands start with
        // ToTheMapAgain. The unlock is written between the two runs.
        HostRun.Run(MapTests.ToTheMap, dir);
        SavedProgress.Unlocked(dir, 0, level);
        // Once world 0 is open its buttons stand for levels, so World{level} opens that level:
        // World2 opens level 2.
        return MapTests.ToTheMapAgain + "click LevelSelectState/Worlds/World0/Button\nwait 1\nclick LevelSelectState/Worlds/World" + level + "/Button\nwait 3\n";
    }

    [Fact]
    public void ALevelComesUpWithItsGridGoalsSwipesAndTargetShape()
    {
        string dir = HostRun.NewDataDir();
        string output = HostRun.Run(Level2(dir) + "dump Board/Grid\ndump Statues\ndump RoundUI\n", dir);
        Assert.Contains("Analytics: StartLevel level=2 world=0 level_iD=3", output);
        // Level 2's grid has seven columns and a Row4.
        Assert.Equal(7, new Board(output).Columns);
        Assert.Contains("\n  Row4\n", output);
        Assert.Contains("Red [Animator inIce=False isObj=True", output);
        Assert.Contains("Blue [Animator inIce=False isObj=True", output);
        Assert.Contains("Purple [Animator inIce=False isObj=True", output);
        Assert.Contains("Green [Animator inIce=False isObj=False", output);
        Assert.Contains("    Count [Text \"3\"]", output);
        Assert.Contains("SwipeCounter [Animator, UISwipeCounter]\n    Count [Text \"16\"]", output);
        Assert.Matches("TargetShape \\[.*\\]\n    Image \\[Image\\]\n    Name \\[Text \"\\w+\"\\]", output);
    }

    [Fact]
    public void ATapOnAColumnThrowsASeedIntoIt()
    {
        string dir = HostRun.NewDataDir();
        string output = HostRun.Run(Level2(dir) + "dump Board/Grid\npress Board/Grid/Row4/Col3\nrelease\nwait 2\ndump Board/Grid\n", dir);
        // The first Board gets the whole output and the second only the text from the last
        // "Grid\n", so the two boards are the dumps from before and after the throw.
        Assert.Equal(new Board(output).InColumn(3) + 1, new Board(output.Substring(output.LastIndexOf("Grid\n"))).InColumn(3));
    }

    [Fact]
    public void AFullColumnTakesNoSeed()
    {
        string dir = HostRun.NewDataDir();
        string fill = "press Board/Grid/Row4/Col3\nrelease\nwait 2\n";
        // Column 3 is filled, then the grid is dumped before and after one more throw.
        string output = HostRun.Run(Level2(dir) + fill + fill + "dump Board/Grid\n" + fill + "dump Board/Grid\ndump RoundUI/SwipeCounter\n", dir);
        Board full = new Board(output), after = new Board(output.Substring(output.LastIndexOf("Grid\n")));
        // Two throws fill column 3 to five seeds, and the extra throw changes nothing.
        Assert.Equal(5, full.InColumn(3));
        Assert.Equal(full.Seeds, after.Seeds);
    }
}

public class GamepadRoundTests
{
    /// <summary>
    /// Returns the single column whose seed count rose by exactly one between two dumps; Single
    /// fails the test if no column or more than one did.
    /// </summary>
    static int Grown(string before, string after)
    {
        Board a = new Board(before), b = new Board(after);
        return System.Linq.Enumerable.Single(System.Linq.Enumerable.Range(0, a.Columns), c => b.InColumn(c) == a.InColumn(c) + 1);
    }

    [Fact]
    public void TheStickMovesTheCursorACellAndQuickThrowThrowsIntoItsColumn()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 2))
        {
            string start = session.Send("pad connect\nwait 1\ndump Board/Grid\n");
            string first = session.Send("pad west\nwait 2\ndump Board/Grid\n");
            string second = session.Send("stick 1 0\nstick 0 0\nwait 0.5\npad west\nwait 2\ndump Board/Grid\n");
            // Moving the stick right once shifts the next throw one column to the right, for
            // example from column 3 to column 4.
            Assert.Equal(Grown(start, first) + 1, Grown(first, second));
        }
    }

    [Fact]
    public void QuickThrowOnTheMapBeforeAnyLevelDoesNothing()
    {
        // Space is pressed on the map after the menu was opened and escape was pressed, before any
        // level has been played; no error line may appear.
        string output = HostRun.Run(MapTests.ToTheMap + "click GUI/OptionsButton/Button\nwait 1\nkey escape\nwait 1\nkey space\nwait 1\n");
        Assert.DoesNotContain("error:", output);
    }

    /// <summary>The dpad taps that move the cursor from one cell to another, rows first.</summary>
    static string Move((int row, int col) from, (int row, int col) to)
    {
        string taps = "";
        // Up is used when the target row is greater. From (2, 4) to (0, 3) this gives two
        // dpad/down and then one dpad/left, and equal cells give an empty string.
        for (int r = from.row; r != to.row; r += System.Math.Sign(to.row - r)) taps += to.row > r ? "pad dpad/up\n" : "pad dpad/down\n";
        for (int c = from.col; c != to.col; c += System.Math.Sign(to.col - c)) taps += to.col > c ? "pad dpad/right\n" : "pad dpad/left\n";
        return taps;
    }

    [Fact]
    public void HoldingSouthWhileTheCursorMovesTracesTheTargetShape()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 2))
        {
            string look = session.Send("pad connect\nwait 1\ndump Board/Grid\ndump RoundUI/TargetShape\n");
            Board before = new Board(look);
            var path = before.Find(Board.TargetShape(look));
            // The cursor starts on the middle cell of the grid, row 2 column 4.
            string trace = Move((2, 4), path[0]) + "pad hold south\n";
            // Each step appends the moves from the previous path cell while south stays held, so
            // the cursor walks the whole shape.
            for (int i = 1; i < path.Count; i++) trace += Move(path[i - 1], path[i]);
            string after = session.Send(trace + "pad release south\nwait 4\ndump Board/Grid\ndump RoundUI/SwipeCounter\n");
            // Each cell of the path loses its seed, and one swipe is spent.
            Assert.Equal(before.Seeds.Count - path.Count, new Board(after).Seeds.Count);
            Assert.Contains("Count [Text \"15\"]", after);
        }
    }
}

public class TraceTests
{
    /// <summary>
    /// Returns a session already inside the level. The caller must dispose it, which closes the
    /// program's input and waits for it to exit.
    /// </summary>
    public static HostSession OpenLevel(string dir, int level)
    {
        string open = RoundTests.Level(dir, level);
        var session = new HostSession(dir);
        session.Send(open);
        return session;
    }

    [Fact]
    public void TracingTheTargetShapeClearsItsSeedsAndSpendsASwipe()
    {
        using (HostSession session = OpenLevel(HostRun.NewDataDir(), 2))
        {
            string look = session.Send("dump Board/Grid\ndump RoundUI/TargetShape\n");
            Board before = new Board(look);
            var path = before.Find(Board.TargetShape(look));
            Assert.NotNull(path);
            string after = session.Send(Board.Trace(path) + "wait 4\ndump Board/Grid\ndump Statues\ndump RoundUI\n");
            Board board = new Board(after);
            Assert.Equal(before.Seeds.Count - path.Count, board.Seeds.Count);
            Assert.True(board.Settled());
            // The statue checked is picked by the colour index of the first traced seed, from 0
            // for Red to 3 for Green.
            string statue = new[] { "Red", "Blue", "Purple", "Green" }[before.Seeds[path[0]]];
            // Goal counts start at 3 and drop by the path length, with a floor of 0, so a
            // four-seed path shows 0.
            Assert.Matches("  " + statue + " \\[.*\n    Count \\[Text \"" + System.Math.Max(0, 3 - path.Count) + "\"\\]", after);
            Assert.Matches("SwipeCounter \\[.*\n    Count \\[Text \"15\"\\]", after);
            Assert.Contains("TargetShape [", after);
        }
    }

    [Fact]
    public void APathThatIsNotTheTargetShapeLeavesTheBoard()
    {
        using (HostSession session = OpenLevel(HostRun.NewDataDir(), 2))
        {
            string look = session.Send("dump Board/Grid\ndump RoundUI/TargetShape\n");
            Board before = new Board(look);
            // Picks a shape that cannot be the target: Dash, unless the target is Dash, in which
            // case 3Line.
            string wrong = Board.TargetShape(look) == "Dash" ? "3Line" : "Dash";
            var path = before.Find(wrong);
            string after = session.Send(Board.Trace(path) + "wait 3\ndump Board/Grid\ndump RoundUI\n");
            // The board is unchanged, no swipe is spent, and the dump flags wrong=True.
            Assert.Equal(before.Seeds, new Board(after).Seeds);
            Assert.Contains("Count [Text \"16\"]", after);
            Assert.Contains("wrong=True", after);
        }
    }

    [Fact]
    public void MeetingEveryGoalWinsAndTheMapKeepsItAfterARestart()
    {
        string dir = HostRun.NewDataDir();
        using (HostSession session = OpenLevel(dir, 2))
        {
            // Every colour is accepted, so the bot plays until the win is logged.
            Bot.Play(session, colour => true);
            Assert.Contains("Analytics: LevelWin", session.Output.ToString());
            session.Send("wait 8\n");
        }
        string output = HostRun.Run(MapTests.ToTheMapAgain + "click LevelSelectState/Worlds/World0/Button\nwait 1\ndump LevelSelectState/Worlds/World2/Button\ndump LevelSelectState/Worlds/World3/Button\n", dir);
        // Text before worldNum=3 is level 2's button and must show Completed; the rest is level
        // 3's, which must now be unlocked.
        Assert.Contains("Completed", output.Substring(0, output.IndexOf("worldNum=3")));
        Assert.Contains("unlocked=True", output.Substring(output.IndexOf("worldNum=3")));
    }

    [Fact]
    public void RunningOutOfSwipesFailsTheLevel()
    {
        string dir = HostRun.NewDataDir();
        using (HostSession session = OpenLevel(dir, 7))
        {
            // Level 7 is played with colour 3 refused, and the output must log LevelFailed.
            Bot.Play(session, colour => colour != 3);
            Assert.True(session.Output.ToString().Contains("Analytics: LevelFailed"), session.Output.ToString());
            string map = session.Send("wait 8\ndump LevelSelectState/Worlds/World7/Button\n");
            // After the failure the map returns to the level view, and level 7 is not marked
            // Completed.
            Assert.Contains("buttonMode=1", map);
            Assert.DoesNotContain("Completed", map);
        }
    }
}

public class BoardRuleTests
{
    [Fact]
    public void QuickTapsIntoEveryColumnThrowEverySeed()
    {
        string taps = "";
        // Fourteen throws, two into each column from 0 to 6, only 22 frames apart.
        foreach (int c in new[] { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6 }) taps += "press Board/Grid/Row4/Col" + c + "\nrelease\nframes 22\n";
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 3))
        {
            string output = session.Send(taps + "wait 3\ndump Board/Grid\n");
            Assert.DoesNotContain("Exception", output);
            // After the throws, no exception text may appear and the board must hold 35 seeds.
            Assert.Equal(35, new Board(output).Seeds.Count);
        }
    }

    [Fact]
    public void AFullBoardWithNoTargetShapeToTraceShuffles()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(MapTests.ToTheMap, dir);
        for (int world = 0; world < 2; world++)
            for (int level = 0; level < 8; level++) SavedProgress.Achieved(dir, world, level, 0);
        SavedProgress.Unlocked(dir, 2, 0);
        string output = HostRun.Run(MapTests.ToTheMapAgain + "click LevelSelectState/Worlds/World2/Button\nwait 1\nclick LevelSelectState/Worlds/World0/Button\nwait 3\n"
            + "dump Board/Grid\npress Board/Grid/Row4/Col0\nrelease\nwait 4\ndump Board/Grid\ndump Ruya\n", dir);
        Board before = new Board(output), after = new Board(output.Substring(output.LastIndexOf("Grid\n")));
        // The level starts with 34 seeds, and one throw into column 0 brings it to 35.
        Assert.Equal(34, before.Seeds.Count);
        Assert.Equal(35, after.Seeds.Count);
        // Leaving out the new seed at (4, 0), the other seed values are compared in order, and
        // they must differ. Ruya must also report shuffle=True.
        Assert.NotEqual(before.Seeds.Values, after.Seeds.Where(s => s.Key != (4, 0)).Select(s => s.Value));
        Assert.Contains("shuffle=True", output.Substring(output.LastIndexOf("Ruya [")));
    }

    [Fact]
    public void ASeedLandingOnATurningTileSlidesOffItsSide()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 4))
        {
            // Seeds thrown into columns 3 and 5 end up at (0, 2) and (0, 6), so both columns stay
            // empty.
            Board board = new Board(session.Send("press Board/Grid/Row4/Col3\nrelease\nwait 3\npress Board/Grid/Row4/Col5\nrelease\nwait 3\ndump Board/Grid\n"));
            Assert.True(board.Seeds.ContainsKey((0, 2)));
            Assert.True(board.Seeds.ContainsKey((0, 6)));
            Assert.Equal(0, board.InColumn(3) + board.InColumn(5));
        }
    }

    [Fact]
    public void ThickIceLosesOneLayerATrace()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 6))
        {
            string look = session.Send("dump Board/Grid\ndump RoundUI/TargetShape\n");
            var path = new Board(look).Find(Board.TargetShape(look));
            // Level 6's target path starts at (0, 0), a cell of CellType=5, and one trace brings
            // it to CellType=4.
            Assert.Equal((0, 0), path[0]);
            Assert.Matches("Row0\n    Col0 \\[Animator [^\\]]*CellType=5", look);
            string thinner = session.Send(Board.Trace(path) + "wait 4\ndump Board/Grid\ndump RoundUI/TargetShape\n");
            Assert.Matches("Row0\n    Col0 \\[Animator [^\\]]*CellType=4", thinner);
            string look2 = session.Send(Board.Trace(new Board(thinner).Find(Board.TargetShape(thinner))) + "wait 4\ndump RoundUI/TargetShape\n");
            // After a second trace the target shape must be Dash.
            Assert.Equal("Dash", Board.TargetShape(look2));
            // The last layer thaws and its seed stays, now free.
            string thawed = session.Send(Board.Trace(new System.Collections.Generic.List<(int, int)> { (1, 0), (0, 0) }) + "wait 4\ndump Board/Grid\n");
            // The final two-cell trace through (1, 0) and (0, 0) must leave the cell at CellType=0
            // with seed 0 in it.
            Assert.Matches("Row0\n    Col0 \\[Animator [^\\]]*CellType=0[^\\]]*XBackground seed=0\\]", thawed);
        }
    }

    [Fact]
    public void TheHypnoticBeatsPlayDuringALevelAtTheSlidersVolume()
    {
        const string C = "GUI/MenuParent/MenuConsole(Clone)";
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 2))
        {
            // The beats already play at volume 0.5 when the level opens.
            Assert.Contains("RightEar [AudioSource playing=RightEarBeat volume=0.5]", session.Send("dump GUI/BinuralBeats\n"));
            // Through the console menu, rightShoulder opens the Audio tab, two dpad/down presses
            // reach Hypnotic, and the stick is held right for 20 frames to move the slider.
            string moved = session.Send("pad connect\nwait 1\npad start\nwait 1\npad rightShoulder\nwait 1\npad dpad/down\npad dpad/down\nstick 1 0\nframes 20\nstick 0 0\nwait 1\n"
                + "dump " + C + "/Audio/Hypnotic\ndump GUI/BinuralBeats\n");
            // The slider value read here must differ from 0.5 and match LeftEar's volume.
            string volume = System.Text.RegularExpressions.Regex.Match(moved, "Slider value=([0-9.]+)").Groups[1].Value;
            Assert.NotEqual("0.5", volume);
            Assert.Contains("LeftEar [AudioSource playing=LeftEarBeat volume=" + volume + "]", moved);
            // After leaving to the map through WorldButton, RightEar plays nothing.
            Assert.Contains("RightEar [AudioSource]", session.Send("pad start\nwait 1\npad disconnect\nwait 1\nclick GUI/OptionsButton/Button\nwait 1\nclick GUI/MenuParent/MenuDefault(Clone)/Options/WorldButton\nwait 8\ndump GUI/BinuralBeats\n"));
        }
    }
}

/*
 * Plays the first two tutorial levels through the game host with scripted input, then splits the
 * text output at each "Tutorial [" and "Grid\n" so the dumps can be indexed in the order they were
 * written.
 */
using System.Linq;
using Xunit;

public class TutorialTests
{
    static string Dash(int row, int col, int row2, int col2)
    {
        return Board.Trace(new System.Collections.Generic.List<(int, int)> { (row, col), (row2, col2) }) + "wait 3\n";
    }

    [Fact]
    public void TheFirstLevelGuidesFourSwipesThenFreeMovesUntilItIsWon()
    {
        string guided = Dash(0, 0, 0, 1) + "dump Tutorial\ndump Board/Grid\n" + Dash(0, 0, 0, 1) + Dash(0, 0, 0, 1) + Dash(0, 2, 0, 3) + "dump Tutorial\n";
        string free = Dash(0, 2, 0, 3) + Dash(0, 2, 0, 3) + Dash(0, 4, 0, 5) + Dash(0, 6, 1, 6) + Dash(0, 4, 0, 5) + Dash(0, 4, 0, 5);
        // Dump order fixes the indices below: tutorial[0] and grids[0] at level start, grids[1]
        // after a dash away from the guided cells, then tutorial[1], grids[2] and tutorial[2] from
        // the guided part.
        string output = HostRun.Run(MapTests.ToTheMap + "click LevelSelectState/Worlds/World0/Button\nwait 1\nclick LevelSelectState/Worlds/World0/Button\nwait 3\n"
            + "dump Tutorial\ndump Board/Grid\n" + Dash(0, 2, 0, 3) + "dump Board/Grid\n" + guided + free + "wait 6\ndump LevelSelectState/Worlds\n");
        string[] tutorial = output.Split("Tutorial [").Skip(1).ToArray();
        Assert.StartsWith("Animator Show=True", tutorial[0]);
        // Only the text before the grid dump is searched, so the highlight has to come from the
        // tutorial dump.
        Assert.Contains("Highlight1", tutorial[0].Substring(0, tutorial[0].IndexOf("Grid")));
        string[] grids = output.Split("Grid\n").Skip(1).ToArray();
        Assert.Equal(new Board("Grid\n" + grids[0]).Seeds, new Board("Grid\n" + grids[1]).Seeds);
        Board afterFirst = new Board("Grid\n" + grids[2]);
        // The first guided dash removes exactly two seeds, for example 12 seeds leave 10.
        Assert.Equal(new Board("Grid\n" + grids[0]).Seeds.Count - 2, afterFirst.Seeds.Count);
        Assert.StartsWith("Animator Show=False", tutorial[2]);
        Assert.DoesNotMatch("\n  Highlight\\d", tutorial[2]);
        Assert.Contains("Analytics: TutorialComplete level=0 world=0", output);
        Assert.Contains("Analytics: LevelWin level=0 world=0", output);
        Assert.Contains("Button [Button, Animator worldNum=1 buttonMode=1 purchased=False unlocked=True", output);
    }

    [Fact]
    public void InTheSecondLevelOnlyTheHighlightedColumnTakesTheTap()
    {
        // The first run only creates the saved data; level 1 of world 0 is then saved as unlocked
        // so the second run can open it.
        string dir = HostRun.NewDataDir();
        HostRun.Run(MapTests.ToTheMap, dir);
        SavedProgress.Unlocked(dir, 0, 1);
        string output = HostRun.Run(MapTests.ToTheMapAgain + "click LevelSelectState/Worlds/World0/Button\nwait 1\nclick LevelSelectState/Worlds/World1/Button\nwait 3\n"
            + "dump Board/Grid\npress Board/Grid/Row4/Col3\nrelease\nwait 2\ndump Tutorial\ndump Board/Grid\npress Board/Grid/Row4/Col1\nrelease\nwait 2\ndump Tutorial\ndump Board/Grid\n", dir);
        string[] grids = output.Split("Grid\n").Skip(1).Select(g => "Grid\n" + g).ToArray();
        string[] tutorial = output.Split("Tutorial [").Skip(1).ToArray();
        Assert.Equal(new Board(grids[0]).Seeds, new Board(grids[1]).Seeds);
        Assert.Contains("Highlight2", tutorial[0]);
        Assert.Contains("Hand [Animator state=Tap]", tutorial[0]);
        // Tapping Row4/Col1 raises column 1's count by one, while the earlier tap on Col3 left the
        // board unchanged.
        Assert.Equal(new Board(grids[1]).InColumn(1) + 1, new Board(grids[2]).InColumn(1));
        Assert.Contains("Hand [Animator state=Swipe]", tutorial[1]);
    }
}

using Xunit;

public class RoundTests
{
    /// <summary>Opens world 0 and its level 2 (saved as unlocked): three colours, targets of 3, 16 swipes.</summary>
    public static string Level2(string dir)
    {
        HostRun.Run(MapTests.ToTheMap, dir);
        SavedProgress.Unlocked(dir, 0, 2);
        return MapTests.ToTheMapAgain + "click LevelSelectState/Worlds/World0/Button\nwait 1\nclick LevelSelectState/Worlds/World2/Button\nwait 3\n";
    }

    [Fact]
    public void ALevelComesUpWithItsGridGoalsSwipesAndTargetShape()
    {
        string dir = HostRun.NewDataDir();
        string output = HostRun.Run(Level2(dir) + "dump Board/Grid\ndump Statues\ndump RoundUI\n", dir);
        Assert.Contains("Analytics: StartLevel level=2 world=0 level_iD=3", output);
        Assert.Equal(7, Board.SeedsPerColumn(output).Count);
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
        int second = output.LastIndexOf("Grid\n");
        Assert.Equal(Board.SeedsPerColumn(output)[3] + 1, Board.SeedsPerColumn(output.Substring(second))[3]);
    }

    [Fact]
    public void AFullColumnTakesNoSeed()
    {
        string dir = HostRun.NewDataDir();
        string fill = "press Board/Grid/Row4/Col3\nrelease\nwait 2\n";
        string output = HostRun.Run(Level2(dir) + fill + fill + "dump Board/Grid\n" + fill + "dump Board/Grid\ndump RoundUI/SwipeCounter\n", dir);
        int second = output.LastIndexOf("Grid\n");
        Assert.Equal(5, Board.SeedsPerColumn(output)[3]);
        Assert.Equal(Board.SeedsPerColumn(output), Board.SeedsPerColumn(output.Substring(second)));
    }
}

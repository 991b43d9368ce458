using Xunit;

public class StartTests
{
    [Fact]
    public void StartsOnTheIntroSceneAndDumpsItsObjects()
    {
        string output = HostRun.Run("frames 10\ndump\nquit\n");
        Assert.StartsWith("scene: Intro-Narrative\nMain Camera [Camera", output);
        Assert.Contains("Canvas [Animator", output);
    }

    [Fact]
    public void AnUnknownCommandIsRefusedAndThePlayerGoesOn()
    {
        string output = HostRun.Run("bogus 1\nclick Nowhere\ndump Canvas\n");
        Assert.Contains("unknown command: bogus", output);
        Assert.Contains("error: no active object at Nowhere", output);
        Assert.Contains("Canvas [Animator", output);
    }
}

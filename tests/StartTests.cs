/*
 * Runs the host for ten frames, then checks that the dump opens on the Intro-Narrative scene's
 * camera.
 */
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
}

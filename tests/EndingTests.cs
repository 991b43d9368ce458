/*
 * End-to-end tests that drive the host program through a HostSession and check its dumps and
 * analytics lines: the ending after the last level, a won level's dream and its replay button, and
 * star flowers that are either sent to the map or wither. Each test starts from a fresh data
 * directory and reaches a level through written progress or TraceTests.OpenLevel. Three of the
 * tests then let Bot.Play finish the round with every colour allowed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class EndingTests
{
    [Fact]
    public void WinningTheLastLevelPlaysTheEndingThenTheMapShowsItDone()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(MapTests.ToTheMap, dir);
        // Marks 63 of the 64 levels as achieved. Only world 7, level 7 fails the condition, so the
        // final level is the one left to win.
        for (int world = 0; world < 8; world++)
            for (int level = 0; level < 8; level++)
                if (world < 7 || level < 7) SavedProgress.Achieved(dir, world, level, 0, 1);
        // The last level must be unlocked so that its button can open it.
        SavedProgress.Unlocked(dir, 7, 7);
        using (var session = new HostSession(dir))
        {
            session.Send(MapTests.ToTheMapAgain + "wait 2\nclick LevelSelectState/Worlds/World7/Button\nwait 1\nclick LevelSelectState/Worlds/World7/Button\nwait 3\n");
            Bot.Play(session, colour => true);
            Assert.Contains("Analytics: LevelWin level=7 world=7 level_iD=64", session.Output.ToString());
            // The ending scene is expected within 6 seconds of the win. After the following
            // 20-second wait, the dump must show the game back in GameScene.
            Assert.Contains("scene: End-Narrative", session.Send("wait 6\ndump\n"));
            string back = session.Send("wait 20\ndump\nclick LevelSelectState/Worlds/World7/Button\nwait 1\ndump LevelSelectState/Worlds/World7/Button\n");
            Assert.Contains("scene: GameScene", back);
            // LastIndexOf picks the Button dump requested after the click, so an earlier Button
            // line in the output cannot satisfy the check.
            Assert.Contains("Completed", back.Substring(back.LastIndexOf("Button [")));
        }
    }
}

public class DreamTests
{
    [Fact]
    public void AWonLevelPlaysItsDreamThenShowsItsDreamButtonWhichPlaysItAgainAndAgain()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 2))
        {
            Bot.Play(session, colour => true);
            Assert.Contains("Analytics: LevelWin level=2 world=0", session.Output.ToString());
            Assert.Contains("Dream0 [Animator dream=2 ShowDream=True", session.Send("wait 3\ndump DreamParent\n"));
            const string button = "LevelSelectState/Worlds/World2/Button/Dream/DreamButton";
            // The button is dumped before the click, expected to be interactable. It is dumped
            // again after the click, expected not to be interactable while the dream plays.
            string shown = session.Send("wait 5\ndump " + button + "\nclick " + button + "\nwait 0.5\ndump DreamParent\ndump " + button + "\n");
            Assert.StartsWith("DreamButton [Button]", shown);
            Assert.Contains("DreamParent [AudioSource playing=DreamLoop, Animator show=True", shown);
            Assert.Contains("DreamButton [Button not-interactable]", shown);
            string after = session.Send("wait 5\ndump DreamParent\ndump " + button + "\nclick " + button + "\nwait 0.5\ndump DreamParent\n");
            Assert.Contains("DreamParent [AudioSource, Animator show=True hide=True", after);
            Assert.Contains("DreamButton [Button]", after);
            // Searching from the first DreamButton dump skips the DreamParent dump that comes
            // before it. Only the dump taken after the second click can then match.
            Assert.Contains("DreamParent [AudioSource playing=DreamLoop", after.Substring(after.IndexOf("DreamButton")));
        }
    }

    [Fact]
    public void ADreamMarkedToPlayAtTheStartShowsWhenItsLevelStarts()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 5))
            Assert.Contains("DreamParent [AudioSource playing=DreamLoop, Animator show=True, DreamParent]\n  Showing\n    Dream0 [Animator dream=5 ShowDream=True", session.Send("dump DreamParent\n"));
    }
}

public class StarFlowerTests
{
    [Fact]
    public void AWinWithStarsSendsTheStarFlowersToTheLevelsButton()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 2))
        {
            string throws = "";
            // Before the bot plays, eight seeds are thrown through the top row: columns 0 to 6,
            // then column 0 again.
            foreach (int c in new[] { 0, 1, 2, 3, 4, 5, 6, 0 }) throws += "press Board/Grid/Row4/Col" + c + "\nrelease\nwait 1.5\n";
            session.Send(throws);
            Bot.Play(session, colour => true);
            string flowers = session.Send("wait 8\ndump LevelSelectState/Worlds/World2/StarFlowers\n");
            Assert.Contains("Flower0 [Image, Animator show=True fromInGame=False newAchievement=True", flowers);
            Assert.DoesNotContain("Exception", session.Output.ToString());
        }
    }

    [Fact]
    public void StarFlowersLeftAloneForFiveSwipesAllWither()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 7))
        {
            string throws = "";
            foreach (int c in new[] { 0, 1, 2, 3, 4 }) throws += "press Board/Grid/Row4/Col" + c + "\nrelease\nwait 1.5\n";
            session.Send(throws);
            // Only a traced path advances the counter. A throw does not, so the loop runs until
            // five paths have been traced.
            for (int swipes = 0; swipes < 5; )
            {
                string look = session.Send("dump Board\ndump RoundUI/TargetShape\n");
                var board = new Board(look);
                var open = Enumerable.Range(0, board.Columns).First(c => board.InColumn(c) < Bot.Rows);
                // Star cells are removed from this local board only. Find then never returns a
                // path through a star, so the stars are left untouched.
                foreach (var star in board.Stars) board.Seeds.Remove(star);
                var path = board.Find(Board.TargetShape(look));
                session.Send(path != null ? Board.Trace(path) + "wait 3\n" : "press Board/Grid/Row4/Col" + open + "\nrelease\nwait 2\n");
                if (path != null) swipes++;
            }
            // Three star flowers are expected to be marked as failed.
            Assert.Equal(3, Regex.Matches(session.Send("dump StarFlowers\n"), "flowerFailed=True").Count);
        }
    }
}

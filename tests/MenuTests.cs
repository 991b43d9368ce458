/*
 * Exercises the options menu, the clone placed under GUI/MenuParent. The tests cover opening and
 * closing it with the options button or gamepad start, settings that persist across runs, the
 * language page, the delete-save and quit confirmations, the gamepad layout, the stats page, and
 * restarting or leaving a level. Some tests keep one HostSession open, so several Send calls act
 * on the same running level and dumps from before and after can be compared. Others make separate
 * HostRun.Run calls on a shared data directory to check what a fresh start reads back from the
 * save.
 */
using Xunit;

public class MenuTests
{
    /// <summary>
    /// This click toggles the menu: the first test opens it with Open and closes it by sending Open
    /// again.
    /// </summary>
    const string Open = "click GUI/OptionsButton/Button\nwait 1\n";
    /// <summary>
    /// Path of the default layout's clone; with a gamepad connected the layout is
    /// MenuConsole(Clone) instead.
    /// </summary>
    const string M = "GUI/MenuParent/MenuDefault(Clone)";
    /// <summary>
    /// Opens the menu and then its second page, where Hint, Vibrate, language, stats and delete
    /// save live.
    /// </summary>
    const string More = Open + "click " + M + "/Options/MoreOptionsButton\nwait 1\n";

    [Fact]
    public void TheOptionsButtonOpensTheMenuAndPausesAndAgainOrStartClosesIt()
    {
        using (HostSession session = TraceTests.OpenLevel(HostRun.NewDataDir(), 2))
        {
            string before = session.Send("dump Board/Grid\n");
            // A column is tapped while the menu is open. Board.Seeds must equal the dump taken
            // before opening, so nothing was thrown.
            string open = session.Send(Open + "dump GUI/MenuParent\ndump Main Camera\npress Board/Grid/Row4/Col3\nrelease\nwait 2\ndump Board/Grid\n");
            Assert.Contains("MenuDefault(Clone) [", open);
            Assert.Matches("Main Camera \\[Camera, Animator [^\\]]*InMenu=True", open);
            Assert.Equal(new Board(before).Seeds, new Board(open).Seeds);
            string closed = session.Send(Open + "dump GUI/MenuParent\ndump Main Camera\n");
            Assert.DoesNotContain("MenuDefault(Clone) [", closed);
            Assert.Matches("Main Camera \\[Camera, Animator [^\\]]*InMenu=False", closed);
            // With a pad connected, start closes the open menu, and neither layout's clone
            // remains.
            string start = session.Send(Open + "pad connect\nwait 1\npad start\nwait 1\ndump GUI/MenuParent\ndump Main Camera\n");
            Assert.DoesNotContain("(Clone) [", start);
            Assert.Matches("Main Camera \\[Camera, Animator [^\\]]*InMenu=False", start);
        }
    }

    [Fact]
    public void SoundHintAndVibrationSettingsAreKeptAndVibrationOffStopsIt()
    {
        string dir = HostRun.NewDataDir();
        // The first run turns off Music, Sound, Hint and Vibrate. The second run must read all
        // four back as off.
        HostRun.Run(MapTests.ToTheMap + Open + "click " + M + "/Options/Music\nclick " + M + "/Options/Sound\nclick " + M + "/Options/MoreOptionsButton\nwait 1\n"
            + "click " + M + "/MoreOptions/Hint\nclick " + M + "/MoreOptions/Vibrate\nwait 1\n", dir);
        string output = HostRun.Run(MapTests.ToTheMapAgain + "dump SoundController\n" + Open + "dump " + M + "/Options\nclick " + M + "/Options/MoreOptionsButton\nwait 1\ndump " + M + "/MoreOptions\n", dir);
        // The regex takes only the SoundController line and its indented children, so a playing=
        // elsewhere in the output does not count.
        Assert.DoesNotContain("playing=", System.Text.RegularExpressions.Regex.Match(output, "SoundController \\[.*\n(  .*\n)*").Value);
        foreach (string toggle in new[] { "Music", "Sound", "Hint", "Vibrate" })
            Assert.Contains(toggle + " [Toggle off", output);

        using (var session = new HostSession(dir))
        {
            // The unlock is written after the session process has started but before any command
            // is sent to it.
            SavedProgress.Unlocked(dir, 0, 2);
            string look = session.Send(MapTests.ToTheMapAgain + "click LevelSelectState/Worlds/World0/Button\nwait 1\nclick LevelSelectState/Worlds/World2/Button\nwait 3\ndump Board/Grid\ndump RoundUI/TargetShape\n");
            var path = new Board(look).Find(Board.TargetShape(look));
            // A completed trace spends one swipe, from 16 to 15. With vibration off, the whole
            // session output must contain no Handheld.Vibrate line.
            string traced = session.Send(Board.Trace(path) + "wait 3\ndump RoundUI/SwipeCounter\n");
            Assert.Contains("Count [Text \"15\"]", traced);
            Assert.DoesNotContain("Handheld.Vibrate", session.Output.ToString());
        }
    }

    [Fact]
    public void TheLanguagePageTicksTheGamesLanguageAndKeepsTheLastChoice()
    {
        string dir = HostRun.NewDataDir();
        string language = More + "click " + M + "/MoreOptions/LanguageButton\nwait 1\n";
        // The page is dumped first while French is still set from the intro, then French and
        // English are clicked. Three options-button clicks and Open follow, so the menu ends open
        // and the Music label can be read in English.
        string output = HostRun.Run(IntroTests.ChooseFrenchAndGoOn + language + "dump " + M + "/Language\nclick " + M + "/Language/French\nclick " + M + "/Language/English\nwait 1\n"
            + "dump " + M + "/Language\nclick GUI/OptionsButton/Button\nwait 1\nclick GUI/OptionsButton/Button\nwait 1\nclick GUI/OptionsButton/Button\nwait 1\n" + Open
            + "dump " + M + "/Options/Music\n", dir);
        // The last "Language [" dump is the one after the switch. Text before it must show French
        // on, and text after it English on.
        int changed = output.LastIndexOf("Language [");
        Assert.Contains("English [Toggle off", output.Substring(0, changed));
        Assert.Contains("French [Toggle on", output.Substring(0, changed));
        Assert.Contains("English [Toggle on", output.Substring(changed));
        Assert.Contains("French [Toggle off", output.Substring(changed));
        Assert.Contains("Label [Text \"Music\"", output);
        // A fresh run shows the intro title in English, so the choice made in the menu was saved.
        Assert.Contains("Title [Text \"Long ago, the seeds fell asleep\"", HostRun.Run("wait 2\ndump Canvas\n", dir));
    }

    [Fact]
    public void DeleteSaveAsksFirstThenResetsTheProgressForGood()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(MapTests.ToTheMap, dir);
        // World 0 is written as fully achieved, so World1 is unlocked before the delete.
        for (int level = 0; level < 8; level++) SavedProgress.Achieved(dir, 0, level, 0, 1, 2);
        string delete = More + "click " + M + "/MoreOptions/DeleteSaveButton\nwait 1\n";
        string output = HostRun.Run(MapTests.ToTheMapAgain + delete + "dump " + M + "/DeleteSaveConfirm\nclick " + M + "/DeleteSaveConfirm/Cancel\nwait 1\ndump LevelSelectState/Worlds/World1/Button\n"
            + "click " + M + "/MoreOptions/DeleteSaveButton\nwait 1\nclick " + M + "/DeleteSaveConfirm/Confirm\nwait 2\ndump LevelSelectState/Worlds/World1/Button\n", dir);
        Assert.Contains("Delete all progress?", output);
        // The last button dump follows Confirm. The one before it, taken after Cancel, must still
        // show World1 unlocked, and the last must show it locked.
        int confirm = output.LastIndexOf("Button [Button");
        Assert.Contains("unlocked=True", output.Substring(0, confirm));
        Assert.Contains("unlocked=False", output.Substring(confirm));
        // Another run checks that the reset persists: World0's button stays unlocked and World1
        // shows Lock.
        string again = HostRun.Run(MapTests.ToTheMapAgain + "click LevelSelectState/Worlds/World0/Button\nwait 1\ndump LevelSelectState/Worlds/World0/Button\ndump LevelSelectState/Worlds/World1/Button\n", dir);
        Assert.Contains("unlocked=True", again.Substring(0, again.LastIndexOf("Button [Button")));
        Assert.Contains("Lock", again.Substring(again.LastIndexOf("Button [Button")));
    }

    [Fact]
    public void QuitAsksFirstThenEndsTheProgram()
    {
        string output = HostRun.Run(MapTests.ToTheMap + Open + "click " + M + "/Options/QuitButton\nwait 1\ndump " + M + "/QuitConfirm\nclick " + M + "/QuitConfirm/Cancel\nwait 1\ndump GUI/OptionsButton\n"
            + "click " + M + "/Options/QuitButton\nwait 1\nclick " + M + "/QuitConfirm/Confirm\ndump GUI/OptionsButton\n");
        Assert.Contains("Quit the game?", output);
        // Only the dump after Cancel prints OptionsButton; the dump sent after Confirm prints
        // nothing, so exactly one match is expected.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "OptionsButton \\["));
    }

    [Fact]
    public void AGamepadSwapsTheMenuLayoutAndMovesThroughItsOptionsAndTabs()
    {
        const string C = "GUI/MenuParent/MenuConsole(Clone)";
        // With the pad, dpad/down and south turn Orientation off. rightShoulder moves to the Audio
        // tab, a second press moves to the Language tab, and there dpad/down and south pick
        // French.
        string output = HostRun.Run(MapTests.ToTheMap + "pad connect\nwait 1\npad start\nwait 1\ndump GUI/MenuParent\npad dpad/down\npad south\nwait 1\ndump " + C + "/Options/Orientation\n"
            + "pad rightShoulder\nwait 1\ndump " + C + "\npad rightShoulder\nwait 1\npad dpad/down\npad south\nwait 1\ndump " + C + "/Language\ndump " + C + "/Tabs\npad disconnect\nwait 1\ndump GUI/MenuParent\n");
        Assert.Contains("MenuConsole(Clone) [", output);
        Assert.Contains("Text [Text \"Xbox Select\", SetControllerText]", output);
        Assert.Contains("Orientation [Toggle off", output);
        Assert.Contains("  Audio [ElementProperties, ControllerPanel_Tab", output);
        string tabs = output.Substring(output.LastIndexOf("Tabs ["));
        // Between the last Tabs dump and the following MenuParent dump exactly one toggle is on,
        // and it is Language.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(tabs.Substring(0, tabs.IndexOf("MenuParent")), "Toggle on"));
        Assert.Contains("Language [Toggle on", tabs);
        string language = output.Substring(output.IndexOf("Language [ElementProperties, ControllerPanel_Tab"));
        language = language.Substring(0, language.IndexOf("Tabs ["));
        Assert.Contains("English [Toggle off", language);
        Assert.Contains("French [Toggle on", language);
        // After the pad disconnects, the menu is back in the default layout.
        Assert.Contains("MenuDefault(Clone) [", output.Substring(output.LastIndexOf("MenuParent")));
    }

    [Fact]
    public void TheStatsPageShowsTheSavedProgress()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(MapTests.ToTheMap, dir);
        for (int level = 0; level < 8; level++) SavedProgress.Achieved(dir, 0, level, 0, 1, 2);
        string output = HostRun.Run(MapTests.ToTheMapAgain + More + "click " + M + "/MoreOptions/StatsButton\nwait 1\ndump " + M + "/Stats\n", dir);
        // The save holds all eight levels of world 0 and nothing else. The page reads 1/8 worlds,
        // 12% progress and 0 levels played, since no level was played in any run.
        Assert.Contains("WorldsComplete [Text \"1/8\"]", output);
        Assert.Contains("Progress [Text \"12%\"]", output);
        Assert.Contains("LevelsPlayed [Text \"0\"]", output);
    }

    [Fact]
    public void RestartSetsTheLevelUpAgainAndTheWorldButtonQuitsWithoutSaving()
    {
        string dir = HostRun.NewDataDir();
        using (HostSession session = TraceTests.OpenLevel(dir, 2))
        {
            string look = session.Send("dump Board/Grid\ndump RoundUI/TargetShape\n");
            var path = new Board(look).Find(Board.TargetShape(look));
            // One trace lowers the swipe count to 15. Restart logs RestartLevel and brings the
            // count back to 16.
            Assert.Contains("Count [Text \"15\"]", session.Send(Board.Trace(path) + "wait 3\ndump RoundUI/SwipeCounter\n"));
            string restarted = session.Send(Open + "click " + M + "/Options/RestartButton\nwait 5\ndump RoundUI/SwipeCounter\n");
            Assert.Contains("Analytics: RestartLevel level=2", restarted);
            Assert.Contains("Count [Text \"16\"]", restarted);
            // WorldButton leaves to the map without finishing the level. World2's button is in the
            // level view and shows no Completed.
            string map = session.Send(Open + "click " + M + "/Options/WorldButton\nwait 8\ndump LevelSelectState/Worlds/World2/Button\n");
            Assert.Contains("buttonMode=1", map);
            Assert.DoesNotContain("Completed", map);
        }
    }
}

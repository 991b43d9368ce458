/*
 * Checks the level-select map that follows the intro: which worlds start locked, how world buttons
 * switch between world and level views, the changing background and the ambience. It also checks
 * how progress written into the data directory by SavedProgress shows up after a restart. Most
 * progress tests run once to create a save, edit it while no process runs, then run again with
 * ToTheMapAgain. That works because IntroTests shows a saved language skips the prompt. Section
 * cuts the output between two markers, so an assertion about one world cannot match another
 * world's lines.
 */
using Xunit;

public class MapTests
{
    /// <summary>
    /// Takes the same route as IntroTests.ChooseFrenchAndGoOn, but with English chosen.
    /// </summary>
    public const string ToTheMap = "wait 2\nclick Canvas/LanguagePanel/English\nclick Canvas/ContinuePanel/ContinueButton\nwait 3\nkey space\nwait 6\n";
    /// <summary>
    /// Used for later runs on a data directory that already holds a language, so only the space
    /// press and the waits remain.
    /// </summary>
    public const string ToTheMapAgain = "wait 2\nkey space\nwait 6\n";

    /// <summary>
    /// Returns the text from the first occurrence of from up to the first to found after it. When
    /// to is null or not found, the section runs to the end. For example, Section(output, "  World0
    /// [World]", "  World1 [") keeps only World0's dump lines. A missing from fails the test and
    /// prints the whole output.
    /// </summary>
    static string Section(string output, string from, string to = null)
    {
        int start = output.IndexOf(from);
        Assert.True(start >= 0, "missing: " + from + "\n" + output);
        // The search for to starts after from, so an earlier match or one inside from cannot end
        // the section too soon.
        int end = to == null ? -1 : output.IndexOf(to, start + from.Length);
        return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
    }

    [Fact]
    public void OnlyTheFirstWorldStartsUnlockedAndALockedWorldDoesNothing()
    {
        // World1 is clicked while locked. World0 still reads buttonMode=0 afterwards, so the click
        // did not open anything.
        string output = HostRun.Run(ToTheMap + "click LevelSelectState/Worlds/World1/Button\nwait 1\ndump LevelSelectState/Worlds\n");
        Assert.Contains("Button [Button, Animator worldNum=0 buttonMode=0 purchased=True unlocked=True", Section(output, "  World0 [World]", "  World1 ["));
        string world1 = Section(output, "  World1 [World]", "  World2 [");
        Assert.Contains("buttonMode=0 purchased=True unlocked=False", world1);
        Assert.Contains("      Lock", world1);
        Assert.Contains("unlocked=False", Section(output, "  World7 [World]"));
    }

    [Fact]
    public void AWorldButtonOpensItsLevelsAndBackReturnsToTheWorlds()
    {
        string output = HostRun.Run(ToTheMap + "click LevelSelectState/Worlds/World0/Button\nwait 1\ndump LevelSelectState/Worlds\ndump LevelSelectState/Back\n"
            + "click LevelSelectState/Back/Button\nwait 1\ndump LevelSelectState/Worlds\n");
        string levels = Section(output, "Worlds", "Back [");
        // Once world 0 is open the buttons switch to buttonMode=1 and are labelled with level
        // numbers, starting at 1.
        Assert.Matches("World0 \\[World\\]\n    Button \\[Button, Animator worldNum=0 buttonMode=1.*\n      Text \\[Text \"1\"", levels);
        Assert.Contains("World1 [World]\n    Button [Button, Animator worldNum=1 buttonMode=1", levels);
        Assert.Contains("Back [WorldBackButton]\n  Button [", output);
        string worlds = Section(output, "Back [WorldBackButton]").Substring(1);
        Assert.Contains("Button [Button, Animator worldNum=0 buttonMode=0", worlds);
        // Back restores the world view: world w is labelled w + 1, so World7 shows 8.
        for (int w = 1; w < 8; w++)
            Assert.Matches("World" + w + " \\[World\\]\n    Button \\[.*\n      Text \\[Text \"" + (w + 1) + "\"", worlds);
    }

    [Fact]
    public void TheBackgroundTurnsToTheNextMoodImage()
    {
        // Dumps are taken on arrival, about 20 seconds later and about 32 seconds later. The first
        // child is MoodImage0 at the start and MoodImage1 in the last dump.
        string output = HostRun.Run(ToTheMap + "dump LevelSelectState/Background\nwait 20\ndump LevelSelectState/Background\nwait 12\ndump LevelSelectState/Background\n");
        Assert.Contains("Background [Image, DynamicBackground]\n  MoodImage0", Section(output, "Background [", "Analytics"));
        Assert.Contains("Background [Image, DynamicBackground]\n  MoodImage1", output.Substring(output.LastIndexOf("Background [")));
        // Once the new image has faded in, the one shown before it is hidden.
        Assert.Contains("  MoodImage7 [Image alpha=0]\n  MoodImage0 [Image]\n", output.Substring(output.LastIndexOf("Background [")));
    }

    [Fact]
    public void TheMapsAmbienceFadesInWhileNoMusicPlays()
    {
        string output = HostRun.Run(ToTheMap + "wait 1\ndump SoundController\n");
        Assert.Contains("Ambience [AudioSource playing=ambience0 volume=0.5,", output);
        Assert.DoesNotContain("Music [", output);
    }

    [Fact]
    public void SavedProgressShowsAfterARestart()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(ToTheMap, dir);
        // The save is edited between the two Run calls, so the second run starts from it. The dump
        // must then show Completed and Petal2 on level 0.
        SavedProgress.Achieved(dir, 0, 0, 0, 2);
        SavedProgress.Unlocked(dir, 0, 1);
        string output = HostRun.Run(ToTheMapAgain + "click LevelSelectState/Worlds/World0/Button\nwait 1\ndump LevelSelectState/Worlds/World0\ndump LevelSelectState/Worlds/World1/Button\ndump LevelSelectState/Worlds/World2/Button\n", dir);
        string level0 = Section(output, "World0 [World]", "Levels [");
        Assert.Contains("Completed", level0);
        Assert.Contains("Petal2", level0);
        Assert.Contains("unlocked=True", Section(output, "Button [Button, Animator worldNum=1 buttonMode=1"));
        Assert.Contains("Lock", Section(output, "Button [Button, Animator worldNum=2 buttonMode=1"));
    }

    [Fact]
    public void FinishingEveryLevelOfAWorldUnlocksTheNext()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(ToTheMap, dir);
        // All eight levels of world 0 are written as achieved. The restart must then show World1
        // unlocked with no Lock child.
        for (int level = 0; level < 8; level++) SavedProgress.Achieved(dir, 0, level, 0, 1, 2);
        string output = HostRun.Run(ToTheMapAgain + "wait 3\ndump LevelSelectState/Worlds/World1/Button\n", dir);
        Assert.Contains("unlocked=True", output);
        Assert.DoesNotContain("  Lock", output);
    }

    [Fact]
    public void AGamepadTurnsTheWheelOpensAWorldAndGoesBackAndATapAnimatesTheScenery()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(ToTheMap, dir);
        SavedProgress.Achieved(dir, 0, 0, 0, 1);
        // The stick is pushed and released, pad south opens the world and pad east goes back. The
        // pad is then disconnected and the background is tapped three times.
        string output = HostRun.Run(ToTheMapAgain + "pad connect\nstick 0 1\nstick 0 0\nwait 1\npad south\nwait 1\ndump LevelSelectState/Worlds/World0/Button\n"
            + "pad east\nwait 1\ndump LevelSelectState/Worlds/World0/Button\npad disconnect\npress LevelSelectState/Background\nrelease\nwait 1\ndump LevelSelectState/Moods/Mood0/Scenery\n"
            + "press LevelSelectState/Background\nrelease\npress LevelSelectState/Background\nrelease\nwait 1\ndump Tortevo\n", dir);
        // The last button dump follows pad east. The text before it must show the level view and
        // the text after it the world view.
        int back = output.LastIndexOf("Button [Button");
        Assert.Contains("buttonMode=1", output.Substring(0, back));
        Assert.Contains("buttonMode=0", output.Substring(back));
        Assert.Matches("Mushroom0 \\[Animator [^\\]]*tap=True", output);
        // One scenery object for the one level done, the next tap moves on from the statues, the third taps Tortevo.
        Assert.Matches("Tortevo \\[Animator [^\\]]*Tapped=True", output);
    }

    [Fact]
    public void TapsInALevelOfAWorldWithNoProgressTapTheStatuesFromTheFirst()
    {
        string dir = HostRun.NewDataDir();
        // No level has been achieved here. Two taps on the target shape set tap on Red but not on
        // Blue.
        string output = HostRun.Run(RoundTests.Level(dir, 2) + "press RoundUI/TargetShape\nrelease\npress RoundUI/TargetShape\nrelease\nwait 1\ndump Statues\n", dir);
        Assert.Matches("Red \\[Animator [^\\]]*tap=True", output);
        Assert.DoesNotMatch("Blue \\[Animator [^\\]]*tap=True", output);
    }
}

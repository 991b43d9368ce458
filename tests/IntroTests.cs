/*
 * Drives the first start through HostRun.Run scripts and checks the printed dumps. A fresh data
 * directory shows the language prompt, and the chosen language is saved there and reused on the
 * next start without asking. The toggles act as one group, the continue button appears only after
 * a choice, and both a space press and a long wait end on GameScene.
 */
using System.IO;
using Xunit;

public class IntroTests
{
    /// <summary>
    /// MenuTests reuses this script. It picks French, continues, and presses space after three
    /// seconds, with waits between the steps.
    /// </summary>
    public const string ChooseFrenchAndGoOn = "wait 2\nclick Canvas/LanguagePanel/French\nclick Canvas/ContinuePanel/ContinueButton\nwait 3\nkey space\nwait 6\n";

    [Fact]
    public void FirstRunAsksForALanguageThenAKeyLoadsGameScene()
    {
        string output = HostRun.Run("wait 2\ndump\n" + ChooseFrenchAndGoOn + "dump\n");
        // The second dump is the last "scene: " in the output, so the text before it holds only
        // the first dump.
        int second = output.LastIndexOf("scene: ");
        Assert.Contains("LanguagePanel [", output.Substring(0, second));
        Assert.StartsWith("scene: GameScene", output.Substring(second));
        Assert.Contains("LevelSelectState [WorldManager", output.Substring(second));
    }

    [Fact]
    public void TheNextStartUsesTheSavedLanguageWithoutAsking()
    {
        string dir = HostRun.NewDataDir();
        HostRun.Run(ChooseFrenchAndGoOn, dir);
        // The saved language is written as two files under Language in the data directory.
        Assert.True(File.Exists(Path.Combine(dir, "Language/currentLanguage.es")));
        Assert.True(File.Exists(Path.Combine(dir, "Language/currentLanguage.es3")));

        string output = HostRun.Run("wait 2\ndump\n", dir);
        Assert.DoesNotContain("LanguagePanel [", output);
        Assert.Contains("Title [Text \"Il y a longtemps, les graines se sont endormies\"", output);
    }

    [Fact]
    public void LeftAloneTheIntroEndsByItselfOnTheMap()
    {
        string output = HostRun.Run("wait 2\nclick Canvas/LanguagePanel/English\nclick Canvas/ContinuePanel/ContinueButton\nwait 25\ndump\n");
        Assert.StartsWith("scene: GameScene", output.Substring(output.LastIndexOf("scene: ")));
    }

    [Fact]
    public void TheLanguageTogglesAreOneGroupThatKeepsTheLastChoice()
    {
        string output = HostRun.Run("wait 2\nclick Canvas/LanguagePanel/French\nclick Canvas/LanguagePanel/English\nclick Canvas/LanguagePanel/English\nwait 1\ndump Canvas\n");
        Assert.Contains("English [Toggle on", output);
        Assert.Contains("French [Toggle off", output);
        Assert.Contains("Title [Text \"Long ago, the seeds fell asleep\"", output);
    }

    [Fact]
    public void ContinueStaysHiddenUntilALanguageIsChosen()
    {
        string output = HostRun.Run("wait 2\nclick Canvas/ContinuePanel/ContinueButton\nclick Canvas/LanguagePanel/English\nwait 1\ndump Canvas/ContinuePanel\n");
        Assert.Contains("error: no active object at Canvas/ContinuePanel/ContinueButton", output);
        Assert.Contains("ContinueButton [", output);
    }
}

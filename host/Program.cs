// The start: does the Unity host's part. It registers the game's scenes by name and build index, loads
// build index 0 and runs the console player on standard input.
using System;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main()
    {
        SceneManager.Register("Intro-Narrative", 0, IntroScene.Build);
        SceneManager.Register("GameScene", 1, GameScene.Build);
        SceneManager.Register("End-Narrative", 2, EndScene.Build);
        SceneManager.LoadScene(0);
        return new Player(Console.In, Console.Out).Run();
    }
}

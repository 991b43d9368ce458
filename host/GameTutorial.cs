// Builds the tutorial objects of "GameScene": TutorialHighlight with its highlights and its mask animator
// ("Show"), the hand overlay (UITutorial), and the guide line (TutorialLines drawing through XLineTut), and
// hands the TutorialHighlight to the Game and the cursor control that hold it, and gives the board the
// fixed starting layouts of the two tutorial levels beside the map's level layouts. Runs after GameBoard.Build.
using System.Collections.Generic;
using UnityEngine;
using static Build;

static class GameTutorial
{
    public static void Build()
    {
        GameObject root = Hidden(Make("Tutorial", null, typeof(Animator), typeof(TutorialHighlight)));
        // Enough for a shape (at most 5 cells) and for a whole column.
        var highlights = new Transform[System.Math.Max(5, Find<XManager>().numberOfRows)];
        for (int i = 0; i < highlights.Length; i++) highlights[i] = Hidden(Make("Highlight" + i, root.transform)).transform;

        UITutorial ui = Make("TutorialUI", root.transform, typeof(UITutorial)).GetComponent<UITutorial>();
        GameObject hand = Hidden(Make("Hand", ui.transform, typeof(Animator)));
        ui.Set("hand", hand.transform).Set("_HandAnim", hand.GetComponent<Animator>());

        GameObject lines = Make("TutorialLines", root.transform, typeof(TutorialLines), typeof(XLineTut));
        XLineTut xLine = lines.GetComponent<XLineTut>();
        xLine.line = StarLine(Hidden(Make("Line", lines.transform, typeof(LineRenderer))).GetComponent<LineRenderer>());
        xLine._tutorialLines = lines.GetComponent<TutorialLines>();
        xLine._UITut = ui;
        xLine.cam = Find<Camera>();
        xLine._tutorialLines.Set("_XLineTut", xLine).Set("_XMan", Find<XManager>()).Set("_ShapeManager", Find<ShapeManager>());

        TutorialHighlight tut = root.GetComponent<TutorialHighlight>();
        tut.highlights = highlights;
        tut.goalHighlight = Hidden(Make("GoalHighlight", root.transform)).transform;
        tut._Game = Find<Game>();
        tut._UITut = ui;
        tut._TutLines = xLine._tutorialLines;
        tut._Anim = root.GetComponent<Animator>();
        tut._Tortevo = Find<TortevoInGame>();
        tut._Game.Set("_TutHL", tut);
        Find<CursorCellControl>()?.Set("_TutHL", tut);

        // World 0's tutorial levels, Dash only (shape 5). Level 0: its four guided swipes take the Dashes at
        // row 0, columns 0-1 three times, then columns 2-3. Level 1: column 1 has room for its three taps and
        // column 2 for its two; Dashes are left for the three guided swipes whatever colours are thrown.
        Find<XManager>().Set("layouts", new List<GridLevel.Layout>(GameMap.Layouts) {
            new GridLevel.Layout { world = 0, level = 0, rows = new[] { "0011220", "0011220", "1122001" }, shapes = "5" },
            new GridLevel.Layout { world = 0, level = 1, rows = new[] { "0012211", "1110022", "2.01100" }, shapes = "5" } });
    }

    /// <summary>The guide line's drawn line, on the object of its renderer.</summary>
    static GamePlay.Shape_Interaction.StarLine StarLine(LineRenderer renderer)
    {
        var star = renderer.gameObject.AddComponent<GamePlay.Shape_Interaction.StarLine>();
        star.lineRenderer = renderer;
        star.lineAnim = renderer.gameObject.AddComponent<Animator>();
        return star;
    }
}

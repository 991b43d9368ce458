// Builds the tutorial objects of "GameScene": TutorialHighlight with its highlights and its mask animator
// ("Show"), the hand overlay (UITutorial), and the guide line (TutorialLines drawing through XLineTut), and
// hands the TutorialHighlight to the Game and the cursor control that hold it. Runs after GameBoard.Build.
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
        xLine.line.lineRenderer = Hidden(Make("Line", lines.transform, typeof(LineRenderer))).GetComponent<LineRenderer>();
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
    }
}

// Builds the objects of the "End-Narrative" scene: the ending, after which NarrativeEndTimer takes the
// game back to GameScene.
using UnityEngine;
using static Build;

static class EndScene
{
    public static void Build()
    {
        Camera();
        GameObject canvas = UI("Canvas", null, typeof(Animator), typeof(NarrativeEndTimer));
        NarrativeEndTimer timer = canvas.GetComponent<NarrativeEndTimer>();
        timer.anim = canvas.GetComponent<Animator>();
        timer.lengthOfSequence = 12f;
        timer.volumeChange = 6f;
        Label("Title", canvas.transform, "end_title");
        Finish();
    }
}

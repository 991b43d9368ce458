// Builds the objects of the "Intro-Narrative" scene (build index 0): the first run's language choice and
// the intro. Art is left out; the objects carry the components and values the scripts read.
using UnityEngine;

static class IntroScene
{
    public static void Build()
    {
        global::Build.Camera();
        global::Build.Make("Canvas", null, typeof(Animator));
    }
}

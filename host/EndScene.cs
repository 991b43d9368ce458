// Builds the objects of the "End-Narrative" scene.
static class EndScene
{
    public static void Build()
    {
        global::Build.Camera();
    }
}

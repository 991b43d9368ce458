// Builds the objects of "GameScene" (the world map and play).
static class GameScene
{
    public static void Build()
    {
        global::Build.Camera();
    }
}

// Builds the objects of "GameScene": the world map (GameMap), the board and round (GameBoard) and the
// options GUI (GameMenu), then joins the references between them that the scene holds.
using UnityEngine;
using static Build;

static class GameScene
{
    public static void Build()
    {
        GameObject cam = Camera();
        cam.AddComponent<Animator>();
        GameMap.Build();
        GameBoard.Build();
        GameTutorial.Build();
        GameGUI gui = GameMenu.Build(cam);
        gui.Set("WorldManager", Find<WorldManager>()).Set("_RM", Find<RoundManager>()).Set("GameMScript", Find<GameManager>())
            .Set("_Game", Find<Game>()).Set("_Xmanager", Find<XManager>()).Set("_backButton", Find<WorldBackButton>());
        Find<WorldManager>().Set("_GameGUI", gui).Set("_BinuralBeats", Find<BinuralBeatsManager>());
        Find<WorldControllerSelection>().Set("GameGUI", gui);
        Find<WorldTouch>().Set("statues", Find<Goal>().GetComponentsInChildren<GoalCounter>(true)).Set("ruyas", new TORTEVO[] { Find<TortevoInGame>(), Find<TortevoInWorld>() });
        Finish();
    }
}

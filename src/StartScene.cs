using GenericUI;
using UnityEngine;

/// <summary>
/// Loads the game scene, behind the loading panel, once on start.
/// </summary>
public class StartScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        LoadMainMenu();
    }

    public void LoadMainMenu()
    {
        GameLoad.LoadAScene("GameScene", GameLoad.LoadSceneType.main);
    }
}

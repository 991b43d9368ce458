using GenericUI;
using UnityEngine;

/// <summary>
/// Calls the menu loader once on start; the loader has no body here.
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
    }
}

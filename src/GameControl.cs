using UnityEngine;

/// <summary>
/// The application's controller. It is created in the first scene and kept across scenes. It holds
/// the save directory and password, starts the localisation, and holds the game mode that starts
/// levels.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static GameControl control;

    /// <summary>
    /// The prefix of every save path, under Application.persistentDataPath.
    /// </summary>
    public static string currentDir = "";
    public static string password = "seedsave";

    public static ES3Settings GetES3Settings => new ES3Settings(ES3.EncryptionType.AES, password);

    public GameMode _GMode;

    [SerializeField] private LocalisationManager _Localisation;

    private void Awake()
    {
        if (control != null)
        {
            Destroy(gameObject);
            return;
        }
        control = this;
        DontDestroyOnLoad(gameObject);
        _Localisation.MAwake();
    }

    private void Start()
    {
        _Localisation.MStart();
    }
}

/*
 * Drives the per-frame game loop through two nested integer state machines. The outer menu state
 * is either INMENU or INGAME. The inner game state covers starting, playing, pausing, paused and
 * unpausing. Update only acts while in game: PLAYING forwards each frame to the sibling Game
 * component's MUpdate, while PAUSING and UNPAUSING last one frame each, flipping isPaused and then
 * settling into PAUSED or PLAYING. MenuPauseGame and MenuUnPauseGame set both states together and
 * switch the Game's input mode.
 */
using UnityEngine;
using JU.PlayerPrefsExt;
using I2.Loc;
using UnityEngine.UI;
using TMPro;
using ES2Types;
[RequireComponent(typeof(Game))]
public class GameManager : MonoBehaviour
{
    private Game _Game;

    public static bool PlaySounds = true;
    public static bool PlaySoundEffects = true;
    internal static int NumberOfColours = 4;
    private int GameState;
    public const int STARTING = 0;
    public const int PLAYING = 1;
    public const int PAUSING = 2;
    public const int PAUSED = 3;
    public const int UNPAUSING = 4;
    public int MENUSTATE = INGAME;
    public const int INMENU = 0;
    public const int INGAME = 1;


    public bool IsPaused { get { return isPaused; } }
    /// <summary>
    /// Starts true, so IsPaused reports paused until Begin clears it.
    /// </summary>
    private bool isPaused = true;


    private int themNum;
    public SoundBehaviours _Sound;
    private void Awake()
    {
        _Game = gameObject.GetComponent<Game>();
    }
    public void SetGameState(int state)
    {
        GameState = state;
    }
    public void Begin()
    {
        isPaused = false;
        GameState = PLAYING;
        MENUSTATE = INGAME;
    }

    public void MenuPauseGame()
    {
        MENUSTATE = INMENU;
        GameState = PAUSING;
        _Game.GameInputMode = (int)InputManager.Context.Menu;

    }
    public void MenuUnPauseGame()
    {
        MENUSTATE = INGAME;
        GameState = UNPAUSING;
        _Game.GameInputMode = (int)InputManager.Context.Gameplay;

    }
    public void ExitToMenu()
    {
        _Game._RM_.BackToMainMenu();
    }


    // Update is called once per frame
    void Update()
    {
        switch (MENUSTATE)
        {
            // While INMENU no game-state handling runs, so a PAUSING state is not acted on here.
            case INMENU: break;
            case INGAME:
                switch (GameState)
                {
                    case STARTING: break;
                    case PLAYING:
                        _Game.MUpdate();
                        break;
                    case PAUSING:
                        PauseGame();
                        GameState = PAUSED;
                        break;
                    case PAUSED: break;
                    case UNPAUSING:
                        UnPauseGame();
                        GameState = PLAYING;
                        break;
                }
                break;

        }

    }
    private void PauseGame()
    {
        isPaused = true;
        
    }
    private void UnPauseGame()
    {
        isPaused = false;
        
    }
}

using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game mode that plays levels, reached through GameControl.control._GMode, which it sets when
/// GameScene wakes. LevelStatManager hands it the chosen level with its callbacks, then BeginGame
/// sets the round going.
/// </summary>
public class GameMode : MonoBehaviour
{
    [SerializeField] private Game _Game;
    [SerializeField] private GameManager _GameManager;
    [SerializeField] private RoundManager _RM;
    [SerializeField] private RoundManagerChecks _RMC;
    [SerializeField] private XManager _XManager;
    [SerializeField] private ShapeManager _ShapeManager;
    [SerializeField] private GridRestructure _GridRestructure;
    [SerializeField] private ShuffleManager _ShuffleManager;
    [SerializeField] private Score _Score;
    [SerializeField] private FlowerStarManager _FlowerStarManager;
    [SerializeField] private CursorCellControl _CursorControl;
    [SerializeField] private CannonFire _Cannon;

    private LevelStat level;
    private bool started;

    private void Awake()
    {
        GameControl.control._GMode = this;
    }

    internal void SetLevelForGame(ref LevelStat lvl, Action<bool, int, bool> onComplete, Action<int> onStateSave)
    {
        level = lvl;
        _RM.DefineFirstRounds(ref lvl, onComplete, onStateSave);
    }

    /// <summary>
    /// Starts (or restarts) the round of the level set last.
    /// </summary>
    internal void BeginGame()
    {
        StopAllCoroutines();
        StartCoroutine(StartRound());
    }

    /// <summary>
    /// The parts that live for the whole scene start once. Then the board takes the level (the shape
    /// queue reads its layout), the round values and goals are set (which also resets the shape
    /// queue, so it is filled after), the star flowers are spread over the round's moves, and the
    /// cannon, heroines and game start while the board is dealt.
    /// </summary>
    private IEnumerator StartRound()
    {
        if (!started)
        {
            started = true;
            _RM.MStart();
            _Score.MStart();
            _GridRestructure.MStart(_XManager, _ShuffleManager);
        }
        _Game.NewRound(level);
        _XManager.SetLevel(level);
        _RM.SetRoundValues();
        _ShapeManager.MStart();
        _FlowerStarManager.PrepFlowers(_RMC.MaxMoves, ((LevelStatManager.LevelInfo)level).Difficulty);
        _Cannon.NewLevel();
        _RM.ReadyTortevo();
        _GameManager.Begin();
        yield return StartCoroutine(Deal());
    }

    /// <summary>
    /// Passes the board on: it is dealt again from the level's layout, and input waits until then.
    /// The cursor starts again on the new board.
    /// </summary>
    internal void PassLevel()
    {
        StopAllCoroutines();
        _GridRestructure.EndLevel();
        StartCoroutine(Deal());
    }

    private IEnumerator Deal()
    {
        _Game.RoundReady = false;
        yield return StartCoroutine(_XManager.PrepareGrid());
        if (_Game.IsPlayTutorial)
            StartCoroutine(_Game._TutHL.MStart());
        _CursorControl.NewLevel();
        _Game.RoundReady = true;
        _Game.GameInputMode = (int)InputManager.Context.Gameplay;
    }
}

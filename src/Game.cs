using System;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The game in a round, on the GameManager object, which ticks MUpdate while playing. It holds the
/// round's state and turns a press on the board into a throw or the start of a swipe; at the end of
/// a round it clears the board.
/// </summary>
public class Game : MonoBehaviour
{
    [SerializeField] internal XManager _XManScript_;
    [SerializeField] internal XLine _XLine;
    [SerializeField] internal TutorialHighlight _TutHL;
    [SerializeField] internal RoundManager _RM_;
    [SerializeField] internal SoundBehaviours _Sound_;
    [SerializeField] internal Camera mainCam;
    [SerializeField] internal PlaySoundChild playMusicChild;
    [SerializeField] private CannonFire _Cannon;
    [SerializeField] private CursorCellControl _CursorControl;
    [SerializeField] private GridRestructure _GridRestructure;
    [SerializeField] private float endTime = 1f;

    private GameManager _GameManager;

    /// <summary>
    /// A tutorial level (world 0, level 0 or 1) is being played: set as its round starts, cleared when
    /// the tutorial ends.
    /// </summary>
    internal static bool IsPlayingTutorial;
    internal bool IsPlayTutorial;
    internal int tutorialLevel;

    internal bool RoundReady, ShapeSwiping, EndProcessing;
    /// <summary>
    /// 0 normal play, 4 tutorial play.
    /// </summary>
    internal int gameplayMode;
    /// <summary>
    /// 0 takes gameplay input; anything else ((int)InputManager.Context.Menu, 1, 3) blocks it.
    /// </summary>
    internal int GameInputMode;

    private bool waitForRelease;
    private Action autoWin;

    internal bool IsPaused { get { return _GameManager.IsPaused; } }

    private void Awake()
    {
        _GameManager = GetComponent<GameManager>();
    }

    /// <summary>
    /// A new round of the level: input waits until the board is dealt, and play is normal unless the
    /// tutorial is on.
    /// </summary>
    internal void NewRound(LevelStat level)
    {
        RoundReady = false;
        EndProcessing = false;
        ShapeSwiping = false;
        GameInputMode = 3;
        IsPlayingTutorial = level.worldId == 0 && level.levelId <= 1;
        IsPlayTutorial = IsPlayingTutorial;
        tutorialLevel = level.levelId;
        gameplayMode = IsPlayTutorial ? 4 : 0;
    }

    internal void SetAutoWin(Action autoWin_)
    {
        autoWin = autoWin_;
    }

    internal void MUpdate()
    {
        if (!Pointer.current.press.isPressed)
        {
            waitForRelease = false;
            return;
        }
        if (waitForRelease)
            return;
        waitForRelease = true;
        if (GameInputMode != (int)InputManager.Context.Gameplay)
            return;
        bool success, stillValid = true;
        GameObject cell = FindObject();
        if (gameplayMode == 4)
            TutGamePlay(cell, out success, ref stillValid, false);
        else
            NormalGamePlay(cell, out success, ref stillValid, false);
    }

    /// <summary>
    /// A press still held is not taken as a new one.
    /// </summary>
    internal void ResetGameInput()
    {
        waitForRelease = true;
    }

    /// <summary>
    /// The object whose 2D collider is under the pointer, or null.
    /// </summary>
    internal GameObject FindObject()
    {
        Collider2D hit = Physics2D.OverlapPoint(mainCam.ScreenToWorldPoint(Pointer.current.position.ReadValue()));
        return hit != null ? hit.gameObject : null;
    }

    /// <summary>
    /// A press on a cell. On a seed (unless quickThrow) it starts a swipe there and returns 1; on an
    /// empty cell, or with quickThrow, it throws the next seed into that column and returns 0;
    /// anything else returns 2. success tells whether the swipe started or the seed was thrown.
    /// functionStillValid turns false when the round takes no input now.
    /// </summary>
    internal int NormalGamePlay(GameObject cell, out bool success, ref bool functionStillValid, bool quickThrow)
    {
        success = false;
        if (!RoundReady || _RM_.IsInEndProcess || _XManScript_.Shuffling)
            functionStillValid = false;
        if (!functionStillValid || cell == null || !cell.CompareTag("XB"))
            return 2;
        GridCell gridCell = cell.GetComponent<XBackground>()._GridCell;
        X x = gridCell._X_;
        if (!quickThrow && x != null)
        {
            if (ShapeSwiping || x.beingRemoved || x.isBelowSlide || x.SnapScript_.isSetToLauncher)
                return 1;
            ShapeSwipe swipe = _XManScript_._ShapeManager_._ShapeSwipe_;
            swipe.firstX = x;
            _XLine.StartLine(gridCell.cellPosition, x.colourX);
            x.OpenEyes();
            swipe.AddCombination(gridCell);
            ShapeSwiping = true;
            success = true;
            return 1;
        }
        gridCell.backgroundScript.CellNotInUseTapFeedback();
        GridCell target = _XManScript_.GetTopCell(gridCell.column);
        if (target == null || _XManScript_.TheNextX == null || !_Cannon.canShoot || _Cannon.isShooting)
            return 0;
        _Cannon.TargetGridCell = target;
        _Cannon.OverRideFire();
        success = true;
        return 0;
    }

    /// <summary>
    /// NormalGamePlay within the tutorial's step: a tap step takes only a throw into its column, a
    /// swipe step only a swipe from one of its cells, a free (User) step any move, and past the last
    /// step nothing.
    /// </summary>
    internal int TutGamePlay(GameObject cell, out bool success, ref bool functionStillValid, bool quickThrow)
    {
        success = false;
        TutorialHighlight.PlayerInput input = _TutHL.GetCurrentTutInput;
        XBackground bg = cell != null ? cell.GetComponent<XBackground>() : null;
        if (bg == null || input == TutorialHighlight.PlayerInput.None)
            return 2;
        if (input == TutorialHighlight.PlayerInput.Tap)
        {
            if (bg._GridCell.column != _TutHL.currentTapColumn)
                return 2;
            int result = NormalGamePlay(cell, out success, ref functionStillValid, true);
            if (success)
                _TutHL.TappedComplete();
            return result;
        }
        if (input == TutorialHighlight.PlayerInput.Swipe && (quickThrow || !_TutHL.SwipeContainsCell(bg._GridCell.cellNum)))
            return 2;
        return NormalGamePlay(cell, out success, ref functionStillValid, quickThrow);
    }

    internal void TutorialHighlightComplete()
    {
        _TutHL.SwipeComplete();
    }

    /// <summary>
    /// The tutorial is over: play turns normal and the goals show their counts. With endProcess the
    /// round is won at once.
    /// </summary>
    internal void EndTutorial(bool endProcess)
    {
        IsPlayingTutorial = IsPlayTutorial = false;
        gameplayMode = 0;
        _RM_._Goal.ShowText();
        if (endProcess)
            autoWin();
    }

    /// <summary>
    /// The round is over, won, lost or left for the menu (which waits less): the level counts as
    /// played in the stats, swipes, cursor and board stop, and the seeds leave the board.
    /// </summary>
    internal IEnumerator EndProcess(bool win, bool menu)
    {
        StatsBase.IncreaseLevelCount();
        StatsBase.EndOfLevelSave();
        return EndRound(menu ? endTime * 0.3f : endTime, false);
    }

    /// <summary>
    /// The round stops for a restart. After an ad the seeds leave without their outro.
    /// </summary>
    internal IEnumerator EndProcessRestart(bool fromAd)
    {
        return EndRound(endTime * 0.3f, fromAd);
    }

    private IEnumerator EndRound(float wait, bool shownAdScreen)
    {
        EndProcessing = true;
        RoundReady = false;
        _XManScript_._ShapeManager_._ShapeSwipe_.ResetShapeSwipping(true);
        _CursorControl.EndLevel();
        _GridRestructure.EndLevel();
        _Cannon.StopAllCoroutines();
        _Cannon.ResetFire();
        _GameManager.SetGameState(GameManager.STARTING);
        _XManScript_.ClearBoard(shownAdScreen);
        yield return new WaitForSeconds(wait);
        EndProcessing = false;
    }
}

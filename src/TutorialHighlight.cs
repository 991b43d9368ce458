/*
 * Guides the two tutorial levels through a fixed script of expected inputs, chosen by
 * _Game.tutorialLevel, with allTutInputsIndex as the shared cursor. MStart resets the counters and
 * starts highlighting. Each finished swipe or tap moves the cursor on, and SetMode shows what the
 * next step needs. A swipe step gets highlights from the tutorial lines, a tap step gets
 * highlights down a scripted column, and a free User move gets nothing. While it sets up, SetMode
 * holds _Game.RoundReady false. When the script runs out, EndTutorial hides everything and hands
 * control back to _Game.
 */
using System.Collections;
using System.Collections.Generic;
using GenericUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialHighlight : MonoBehaviour {
    /// <summary>
    /// Level one is four guided swipes followed by six free moves.
    /// </summary>
    private PlayerInput[] allTutInputsLevelOne = new PlayerInput[] {
        PlayerInput.Swipe, PlayerInput.Swipe, PlayerInput.Swipe, PlayerInput.Swipe,
        PlayerInput.User, PlayerInput.User, PlayerInput.User, PlayerInput.User, PlayerInput.User, PlayerInput.User
    };

    /// <summary>
    /// Level two has five taps, which read tutTapPos entries 0 to 4 through currentTap, giving
    /// columns 1, 2, 1, 2 and 1.
    /// </summary>
    private PlayerInput[] allTutInputsLevelTwo = new PlayerInput[] {
        PlayerInput.Tap, PlayerInput.Swipe, PlayerInput.Tap, PlayerInput.Swipe,
        PlayerInput.Tap, PlayerInput.Tap, PlayerInput.Tap, PlayerInput.Swipe
    };

    private PlayerInput previousInput;
    /// <summary>
    /// Any other level gives null, so the methods that index this need level 0 or 1.
    /// </summary>
    internal PlayerInput[] allTutInputs {
        get {
            if (_Game.tutorialLevel == 0) {
                return allTutInputsLevelOne;
            }
            else if (_Game.tutorialLevel == 1) {
                return allTutInputsLevelTwo;
            }

            return null;
        }
    }

    /// <summary>
    /// Unlike allTutInputs, this checks bounds: an index at or past the script's end, or any other
    /// level, reads as None.
    /// </summary>
    internal PlayerInput GetCurrentTutInput {
        get {
            if (_Game.tutorialLevel == 0) {
                if (allTutInputsIndex >= allTutInputsLevelOne.Length) {
                    return PlayerInput.None;
                }
                return allTutInputsLevelOne[allTutInputsIndex];
            }
            else if (_Game.tutorialLevel == 1) {
                if (allTutInputsIndex >= allTutInputsLevelTwo.Length) {
                    return PlayerInput.None;
                }
                return allTutInputsLevelTwo[allTutInputsIndex];
            }
            return PlayerInput.None;
        }
    }

    /// <summary>
    /// AI is the old name of the guided swipe.
    /// </summary>
    internal enum PlayerInput {
        /// <summary>
        /// AI is an alias with the same value as Swipe, so the two compare equal.
        /// </summary>
        Swipe, Tap, None, User, HybridMove, AI = Swipe
    }

    public Transform[] highlights;
    public Transform statueHighlight;
    public Transform goalHighlight;
    public Transform seedHighLight;
    private int currentSwipe;
    private int allTutInputsIndex;
    public int currentTap;
    private int[] tutTapPos = new int[] {1, 2, 1, 2, 1, 5, 6};
    /// <summary>
    /// There is no bound check here, so currentTap must stay below the seven entries of tutTapPos.
    /// </summary>
    internal int currentTapColumn {
        get { return tutTapPos[currentTap]; }
    }

    public Color shadeCol;

    public Game _Game;
    public UITutorial _UITut;
    public TutorialLines _TutLines;
    public Animator _Anim;
    public TortevoInGame _Tortevo;

    private bool inTut;
    [SerializeField] private Transform CursorCell;

    [SerializeField] private Transform selectBtn;
    [SerializeField] private Transform moveBtn;
    [SerializeField] private Transform qThrowBtn;
    private int previousColour;
    private bool readyToComplete;
    private bool tutOneComplete;

    private void Update() {
        if (inTut) {
            // While the tutorial runs, the goal highlight follows the goal object every frame.
            goalHighlight.transform.position = _Tortevo.goalObj.position;
        }
    }

    /// <summary>
    /// Checks only the first and last cells of the next shape; with a single cell, both checks look
    /// at index 0.
    /// </summary>
    internal bool CheckCellLocations(int row, int col) {
        GridCell[] gc = _TutLines.nextCells;
        if (gc == null) {
            return false;
        }

        int[] indexes = new int[] {0, gc.Length - 1};
        for (int i = 0; i < 2; i++) {
            if (row == gc[indexes[i]].row && col == gc[indexes[i]].column) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Must run before any SwipeComplete or TappedComplete, since it zeroes the cursor and counters
    /// those methods advance.
    /// </summary>
    internal IEnumerator MStart() {
        inTut = true;
        gameObject.SetActive(true);
        _TutLines.MStart();

        currentSwipe = 0;
        currentTap = 0;
        readyToComplete = false;
        tutOneComplete = false;
        previousColour = 0;
        allTutInputsIndex = 0;

        if (_Game.tutorialLevel == 0) {
            previousInput = PlayerInput.Swipe;
            StartCoroutine(SetHighlights());
        }
        else if (_Game.tutorialLevel == 1) {
            previousInput = PlayerInput.Tap;
            StartCoroutine(SetMode());
        }

        _Anim.SetBool("Show", true);

        yield return new WaitForSeconds(1f);
    }

    internal void HideMask() {
        _Anim.SetBool("Show", false);
    }

    /// <summary>
    /// Hides the mask while the grid is being prepared. It then places one highlight on each cell
    /// of the next shape and hides the spare ones, so highlights needs at least as many entries as
    /// the shape has cells.
    /// </summary>
    private IEnumerator SetHighlights() {
        if (_Game._XManScript_._TortevoPreparingGrid) {
            _Anim.SetBool("Show", false);
        }

        yield return new WaitUntil(() => _Game._XManScript_._TortevoPreparingGrid == false);
        // The shape is looked for on the grid once it is ready.
        _TutLines.SetNextShape(false);
        _Anim.SetBool("Show", true);
        goalHighlight.gameObject.SetActive(true);
        GridCell[] gc = _TutLines.nextCells;
        int count = gc.Length;
        for (int i = 0; i < count; i++) {
            highlights[i].transform.position = gc[i].cellPosition;
            highlights[i].gameObject.SetActive(true);
        }

        for (int i = count; i < highlights.Length; i++) {
            highlights[i].gameObject.SetActive(false);
        }

        _TutLines.ShowLines();
    }

    internal bool SwipeContainsCell(int cell) {
        GridCell[] gc = _TutLines.nextCells;
        int count = gc.Length;
        for (int i = 0; i < count; i++) {
            if (cell == gc[i].cellNum) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Moves the script on after a swipe. On level one, reaching the end finishes the tutorial only
    /// once tutOneComplete is set; otherwise the cursor steps back and the last free move repeats.
    /// For example, if the colour recorded at setup was 3 and a swipe leaves lastColour at 3, the
    /// tutorial keeps waiting; any other colour completes it.
    /// </summary>
    internal void SwipeComplete() {
        if (readyToComplete) {
            if (previousColour != XManager.lastColour) {
                tutOneComplete = true;
            }
        }

        previousInput = allTutInputs[allTutInputsIndex];
        currentSwipe++;
        allTutInputsIndex++;
        if (allTutInputsIndex < allTutInputs.Length) {
            if (_Game.tutorialLevel == 0) {
                // On level one, currentSwipe and the cursor move together. After the eighth swipe
                // both are 8 and Tortevo moves on. After the ninth, the colour is recorded, one
                // goal is completed and the completion check is armed.
                if (currentSwipe == 8) {
                    _Tortevo.NextTutorialPart();
                }
                else if (allTutInputsIndex == 9) {
                    previousColour = XManager.lastColour;
                    _Game._RM_._Goal.CompleteOne();
                    readyToComplete = true;
                }
            }

            StartCoroutine(SetMode());
        }
        else {
            if (tutOneComplete || _Game.tutorialLevel == 1) {
                StartCoroutine(EndTutorial());
            }
            else {
                // Both step back together to 9, so the next swipe goes straight to this end branch
                // again and the setup steps above never rerun.
                currentSwipe--;
                allTutInputsIndex--;
                StartCoroutine(SetMode());
            }
        }
    }

    internal void TappedComplete() {
        previousInput = allTutInputs[allTutInputsIndex];
        currentTap++;
        allTutInputsIndex++;

        if (allTutInputsIndex < allTutInputs.Length) {
            StartCoroutine(SetMode());
        }
        else {
            StartCoroutine(EndTutorial());
        }
    }

    /// <summary>
    /// endProcess is passed through to _Game.EndTutorial; this object is switched off only after
    /// the half-second wait.
    /// </summary>
    internal IEnumerator EndTutorial(bool endProcess = true) {
        _UITut.Hidehand();
        _TutLines.StopLineCoroutine();
        _TutLines.StopLines();
        inTut = false;
        _Anim.SetBool("Show", false);
        yield return new WaitForSeconds(0.5f);
        _UITut.HandFinished();
        _Game.EndTutorial(endProcess);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// RoundReady stays false through every wait below and is set true after whichever branch runs,
    /// including when the step matches none of them.
    /// </summary>
    private IEnumerator SetMode() {
        _Game.RoundReady = false;
        
        yield return new WaitUntil(() => _Game._XManScript_._TortevoPreparingGrid == false);
        // User steps clear all guidance, ask the lines for a next shape and wait for the grid
        // again.
        if (GetCurrentTutInput == PlayerInput.User) {
            RemoveAllHighlights();
            _TutLines.StopLineCoroutine();
            _TutLines.StopLines();
            _UITut.Hidehand();
            _Anim.SetBool("Show", false);
            _TutLines.SetNextShape(false);

            yield return new WaitUntil(() => _Game._XManScript_._TortevoPreparingGrid == false);
        }
        else if (GetCurrentTutInput == PlayerInput.Swipe) {
            // The hand is hidden only when the previous step was a different input type; between
            // two swipes in a row it is left as it is.
            if (previousInput != GetCurrentTutInput) {
                _UITut.Hidehand();
            }

            yield return new WaitForSeconds(0.13f);
            yield return StartCoroutine(SetHighlights());
        }
        else if (GetCurrentTutInput == PlayerInput.Tap) {
            RemoveAllHighlights();
            _UITut.Hidehand();
            if (previousInput != GetCurrentTutInput) {
                _TutLines.StopLineCoroutine();
                _TutLines.StopLines();
            }

            goalHighlight.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.6f);
            SetTapHighlights();
        }

        _Game.RoundReady = true;
        yield return null;
    }
    

    private void RemoveAllHighlights() {
        for (int i = 0; i < highlights.Length; i++) {
            highlights[i].gameObject.SetActive(false);
        }
    }


    private void SetTapHighlights() {
        // 10 is passed as FindColCells' first argument. The hand is placed on the first returned
        // cell, so the list must not be empty.
        List<GridCell> gc = _Game._XManScript_.FindColCells(10, tutTapPos[currentTap]);
        int count = gc.Count;
        for (int i = 0; i < count; i++) {
            highlights[i].transform.position = gc[i].cellPosition;
            highlights[i].gameObject.SetActive(true);
        }

        for (int i = count; i < highlights.Length; i++) {
            highlights[i].gameObject.SetActive(false);
        }

        _UITut.hand.position = gc[0].cellPosition;

        _UITut.ShowHandTap();
    }
}

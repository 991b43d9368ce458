/*
 * Moves a grid cursor with gamepad or keyboard input and turns button presses into taps, quick
 * throws and swipes on the cell under it. Input callbacks are attached in OnEnable and detached in
 * OnDisable, and the gameplay handlers check round readiness, input context and gameplay mode 0 or
 * 4 before acting. Moving sets CurrentCell, whose setter stores a target position that Update
 * eases the visible cursor toward. A press starts a swipe, later moves extend it through
 * ShapeSwipe, and a release or second press ends it in CancelSwipe. During tutorials the cell
 * under the cursor decides which control hint TutorialInteraction shows.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CursorCellControl : MonoBehaviour
{

    [SerializeField]
    private CursorCell CursorCell;

    [SerializeField]
    RoundManager RoundManager;
    
    [SerializeField]
    ShapeSwipe ShapeSwipe;
    
    [SerializeField]
    XManager XManager;
    [SerializeField]
    GameManager GameManager;
    [SerializeField]
    Game Game;
    [SerializeField]
    TutorialHighlight _TutHL;

    /// <summary>
    /// Cell under the cursor, read by MoveCursor and the tutorial checks; it stays null until
    /// NewLevel runs.
    /// </summary>
    GridCell currentCell = null;
    /// <summary>
    /// The setter must not receive null because it reads cellPosition; the stored targetPosition is
    /// what Update moves the visible cursor toward.
    /// </summary>
    GridCell CurrentCell {
        get => currentCell; set {
            currentCell = value;
            targetPosition = currentCell.cellPosition;
        } }

    Vector3 targetPosition = Vector3.zero;

    /// <summary>
    /// Move speed multiplier for cursor
    /// </summary>
    public float movementSpeed = 15.0f;

    ControllerInput gameContollerInput = null;

    [SerializeField]
    TutorialInteraction TutorialInteraction;

    /// <summary>
    /// Places the cursor for a new level by searching forward from the middle index of the grid
    /// list for the first cell that allows a seed drop, e.g. 6 rows × 6 columns gives 36 × 0.5 =
    /// index 18.
    /// </summary>
    internal void NewLevel()
    {
        // Assigned first so CurrentCell has a value before the search; the assignments below
        // override it.
        CurrentCell = XManager.GridCells[3];
        int seedDropCellIndex = Mathf.RoundToInt(XManager.numberOfRows * XManager.numberOfColums * 0.5f);

        bool cellAvailable = true;
        while (!XManager.IsSeedDropAvailable(XManager.GridCells[seedDropCellIndex].gridState))
        {
            seedDropCellIndex++;
            // Checked right after incrementing so the loop condition never indexes past the end of
            // GridCells; reaching the end falls back to index 3.
            if(seedDropCellIndex >= XManager.GridCells.Count) { cellAvailable = false; break; }
        }

        if (cellAvailable == false) { CurrentCell = XManager.GridCells[3]; }
        else CurrentCell = XManager.GridCells[seedDropCellIndex];

        // Level 1 always starts at index 16, whatever the search found.
        if (XManager.levelID == 1)
        {
            CurrentCell = XManager.GridCells[16];
        }

        // Jumps the cursor straight to the cell instead of easing there through Update.
        CursorCell.transform.position = CurrentCell.cellPosition;
        CursorCell.ShowCursor = true;
        if (Game.IsPlayingTutorial)
        {
            // Shows the right tutorial hint for the start cell at once, without the delay
            // CancelSwipe uses.
            InvokedCheckShowCorrectTutButton();
        }
    }

    internal void EndLevel()
    {
        // Stops a pending delayed hint check from CancelSwipe so it cannot bring hints back after
        // the level ends.
        CancelInvoke("InvokedCheckShowCorrectTutButton");
        CursorCell.ShowCursor = false;
        TutorialInteraction.SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType.None);
        TutorialInteraction.MoveBtnShow = false;
        TutorialInteraction.SelectBtnShow = false;
        TutorialInteraction.QThrowBtnShow = false;
    }

    private void Awake()
    {
        // Built in Awake because OnEnable subscribes to its Gameplay and Listeners maps, and Unity
        // runs Awake first.
        gameContollerInput = new ControllerInput();
        // Reads the current devices so the cursor starts visible when a gamepad or keyboard is
        // present.
        SetActiveState();
    }
    
    private void OnEnable()
    {
        // Every subscription here has a matching removal in OnDisable; keep the two lists in step
        // or handlers pile up across enable cycles.
        gameContollerInput.Gameplay.Enable();
        gameContollerInput.Gameplay.Throw.performed += Throw_performed;
        gameContollerInput.Gameplay.Move.started += Move_started;
        gameContollerInput.Gameplay.TapSwipe.started += TapSwipe_started;
        gameContollerInput.Gameplay.TapSwipe.performed += TapSwipe_performed;
        gameContollerInput.Gameplay.TapSwipe.canceled += TapSwipe_canceled;

        InputSystem.onDeviceChange += InputSystem_onDeviceChange;
        GameGUI.onMenuOpened += OnMenuOpened;
        GameGUI.onMenuClosed += OnMenuClosed;

        // Only called when gamepad is active, Keyboard and/or gamepad needs to monitor their input to know it's state
        gameContollerInput.Listeners.KeyboardActive.performed += KeyboardActive_performed;
        gameContollerInput.Listeners.MouseActive.performed += MouseActive_performed;
        // Gamepad activity goes to the keyboard handler, so both count as cursor input, while
        // mouse activity hides the cursor.
        gameContollerInput.Listeners.GamePad.performed += KeyboardActive_performed;

        gameContollerInput.Listeners.Enable();
    }

    private void Throw_performed(InputAction.CallbackContext ctx)
    {
        QuickThrow_performed();
    }

    private void MouseActive_performed(InputAction.CallbackContext obj)
    {
        // Acts only on a change, so repeated mouse input does not keep calling the tutorial icon
        // update.
        if(CursorCell.HasGamePad == true)
        {
            CursorCell.HasGamePad = false;
            SetShowDefaultTutIcons(false);
        }
    }

    private void KeyboardActive_performed(InputAction.CallbackContext obj)
    {
        if (!CursorCell.HasGamePad)
        {
            CursorCell.HasGamePad = true;
            SetShowDefaultTutIcons(true);
        }
    }

    private void KeyboardInactive()
    {
        // Hides the cursor only when no gamepad is connected.
        if(!StaticGameTools.HasGamepad)
        {
            CursorCell.HasGamePad = false;
            SetShowDefaultTutIcons(false);
        }
    }

    private void OnDisable()
    {
        gameContollerInput.Gameplay.Throw.performed -= Throw_performed;
        gameContollerInput.Gameplay.Move.started -= Move_started;
        gameContollerInput.Gameplay.TapSwipe.started -= TapSwipe_started;
        gameContollerInput.Gameplay.TapSwipe.performed -= TapSwipe_performed;
        gameContollerInput.Gameplay.TapSwipe.canceled -= TapSwipe_canceled;

        gameContollerInput.Gameplay.Disable();

        InputSystem.onDeviceChange -= InputSystem_onDeviceChange;
        GameGUI.onMenuOpened -= OnMenuOpened;
        GameGUI.onMenuClosed -= OnMenuClosed;

        gameContollerInput.Listeners.KeyboardActive.performed -= KeyboardActive_performed;
        gameContollerInput.Listeners.MouseActive.performed -= MouseActive_performed;
        gameContollerInput.Listeners.GamePad.performed -= KeyboardActive_performed;

        gameContollerInput.Listeners.Disable();
    }

    private void OnMenuOpened()
    {
        // While a menu is open both maps are off, so gameplay and device-detection callbacks stop
        // until OnMenuClosed turns them back on.
        gameContollerInput.Gameplay.Disable();
        gameContollerInput.Listeners.Disable();
    }

    private void OnMenuClosed()
    {
        gameContollerInput.Gameplay.Enable();
        gameContollerInput.Listeners.Enable();
    }

    private void InputSystem_onDeviceChange(InputDevice device, InputDeviceChange change)
    {
        // Any device being added, removed or changed re-runs SetActiveState.
        SetActiveState();
    }

    private void SetActiveState()
    {
        // With a gamepad or keyboard present the cursor is enabled and HideAll runs; otherwise
        // HasGamepad is false, so the lines below disable the cursor and call ReApply.
        if (StaticGameTools.HasGamepad || StaticGameTools.HasKeyboard)
        {
            CursorCell.HasGamePad = true; // we need to see the cell at least once
            SetShowDefaultTutIcons(true);
            return;
        }

        CursorCell.HasGamePad = StaticGameTools.HasGamepad;
        SetShowDefaultTutIcons(StaticGameTools.HasGamepad);
    }

    private void TapSwipe_canceled(InputAction.CallbackContext obj)
    {
        // Same guards as TapSwipe_performed: only in menu state INGAME, with the round ready and
        // not ending, input mode Gameplay, and gameplay mode 0 or 4.
        if (GameManager.MENUSTATE != GameManager.INGAME || !Game.RoundReady || RoundManager.IsInEndProcess || Game.GameInputMode != (int)InputManager.Context.Gameplay) { return; }
        if (Game.gameplayMode != 0 && Game.gameplayMode != 4) { return; }

        // A release ends the swipe only when one is in progress.
        if (CursorCell.IsSwiping) { CancelSwipe();}
       
    }

    private void CancelSwipe()
    {
        // Input is reset and ShapeSwipe checks the drawn shape before IsSwiping is cleared.
        Game.ResetGameInput();
        ShapeSwipe.CheckShapeMatch(out bool shapeMatchesGameRules);
        CursorCell.IsSwiping = false;

        if (Game.IsPlayingTutorial)
        {
            if (shapeMatchesGameRules)
            {
                TutorialInteraction.SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType.None);
                TutorialInteraction.MoveBtnShow = false;
                TutorialInteraction.SelectBtnShow = false;
                TutorialInteraction.QThrowBtnShow = false;
                // Invoke finds the method by its string name, so renaming
                // InvokedCheckShowCorrectTutButton requires changing these strings and the one in
                // EndLevel.
                Invoke("InvokedCheckShowCorrectTutButton", 0.3f);
            }
            else
            {
                TutorialInteraction.SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType.None);
                TutorialInteraction.MoveBtnShow = false;
                TutorialInteraction.SelectBtnShow = false;
                TutorialInteraction.QThrowBtnShow = false;
                Invoke("InvokedCheckShowCorrectTutButton", 0.3f);
            }
        }
    }
    
    internal void InvokedCheckShowCorrectTutButton()
    {
        // Called from Invoke and NewLevel; it does nothing while no cell has been chosen.
        if (CurrentCell != null)
            CheckShowCorrectTutButton(CurrentCell);
        else
            return;
    }

    // Update is called once per frame
    void Update()
    {
        // Movement freezes outside gameplay, so the cursor can lag behind its target until play
        // resumes.
        if (GameManager.MENUSTATE != GameManager.INGAME) { return; }
        if (!Game.RoundReady) { return; }
        if (Game.GameInputMode != (int)InputManager.Context.Gameplay) { return; }
        if (Game.gameplayMode != 0 && Game.gameplayMode != 4) { return; }

        // The Lerp factor deltaTime × movementSpeed closes a fixed share of the remaining gap each
        // frame: at 60 fps and speed 15 it is 0.25, so a 4-unit gap shrinks to 3. Vector3.Lerp
        // clamps the factor to 1, so a frame longer than 1/15 s snaps the cursor to the target.
        CursorCell.transform.position = Vector3.Lerp(CursorCell.transform.position, targetPosition, Time.deltaTime * movementSpeed);
    }

    private void TapSwipe_started(InputAction.CallbackContext obj)
    {
    }

    /// <summary>
    /// Uses the same gameplay method as a tap but passes true as the last argument. It does nothing
    /// when the cursor's column has no top cell, and only a successful throw plays the tap
    /// animation.
    /// </summary>
    private void QuickThrow_performed()
    {
        if (!Game.RoundReady || RoundManager.IsInEndProcess || XManager.Shuffling) { return; }
        if (Game.GameInputMode != (int)InputManager.Context.Gameplay) { return; }

        if (Game.gameplayMode == 0 || Game.gameplayMode == 4)
        {
            if (Game.IsPaused) { return; }
            if (XManager.GetTopCell(CurrentCell.column) == null) { return; }

            bool successFull = false;
            bool functionDone = true;

            if (Game.gameplayMode == 0)
                Game.NormalGamePlay(CurrentCell.background.gameObject, out successFull, ref functionDone, true);
            else if (Game.gameplayMode == 4)
                Game.TutGamePlay(CurrentCell.background.gameObject, out successFull, ref functionDone, true);
            

            if (successFull)
            {
                CursorCell.CellTap();
            }
        }
    }
    
    /// <summary>
    /// A press while not swiping asks the gameplay method what the cell allows, and a press while
    /// already swiping ends the swipe instead.
    /// </summary>
    private void TapSwipe_performed(InputAction.CallbackContext obj)
    {
        if (GameManager.MENUSTATE != GameManager.INGAME) { return; }
        if (!Game.RoundReady) { return; }
        if (RoundManager.IsInEndProcess) { return; }
        if (Game.GameInputMode != (int)InputManager.Context.Gameplay) { return; }
        if (Game.gameplayMode != 0 && Game.gameplayMode != 4) { return; }

        if (Game.IsPaused) { return; }
        if (!Game.RoundReady) { return; }
        if (XManager.Shuffling) { return; }



        if (!CursorCell.IsSwiping)
        {
            int swipeTapChecker = -1; //0 = tap, 1 = swipe, 2= none

            bool useCompleteLogic = false;
            bool functionStillValid = true;

            if (Game.gameplayMode == 0)
                swipeTapChecker = Game.NormalGamePlay(CurrentCell.background.gameObject, out useCompleteLogic, ref functionStillValid, false);
            else if (Game.gameplayMode == 4)
                swipeTapChecker = Game.TutGamePlay(CurrentCell.background.gameObject, out useCompleteLogic, ref functionStillValid, false);
                

            // Result 0 with success plays a tap and result 1 with success starts a swipe. Every
            // other outcome plays the failed-swipe animation.
            if (swipeTapChecker == 0)
            {
                if (useCompleteLogic)
                {
                    CursorCell.CellTap();
                }
                else
                {
                    CursorCell.SwipeFailed();
                }
            }
            else if (swipeTapChecker == 1)
            {
                if (useCompleteLogic)
                {
                    CursorCell.IsSwiping = true;
                }
                else
                {
                    CursorCell.SwipeFailed();
                }
            }
            else
            {
                CursorCell.SwipeFailed();
            }
        }
        else
        {
            CancelSwipe();
        }
    }

    private void Move_started(InputAction.CallbackContext obj)
    {
        if (GameManager.MENUSTATE != GameManager.INGAME) { return; }
        if (!Game.RoundReady) { return; }
        if (RoundManager.IsInEndProcess) { return; }
        if (Game.GameInputMode != (int)InputManager.Context.Gameplay) { return; }
        if (Game.gameplayMode != 0 && Game.gameplayMode != 4) { return; }

        if (Game.IsPaused) { return; }



        // Read once per press, so holding the stick does not repeat moves.
        Vector2 move_value = obj.ReadValue<Vector2>();

        // A straight direction needs the other axis inside the ±0.25 dead zone, so (0.9, 0.1)
        // moves right. A vector like (0.6, 0.6) fails all four straight checks and moves up-right
        // in the branch below, and so does (0.9, 0.25), because that branch tests y >= 0.25.
        if (move_value.x > horizontalThreshold && (move_value.y < verticalThreshold && move_value.y > -verticalThreshold))
        {
            MoveCursor(ShapeManager.direction.right);
        }
        else if (move_value.x < -horizontalThreshold && (move_value.y < verticalThreshold && move_value.y > -verticalThreshold))
        {
            MoveCursor(ShapeManager.direction.left);
        }
        else if (move_value.y < -verticalThreshold && (move_value.x < horizontalThreshold && move_value.x > -horizontalThreshold))
        {
            MoveCursor(ShapeManager.direction.down);

        }
        else if (move_value.y > verticalThreshold && (move_value.x < horizontalThreshold && move_value.x > -horizontalThreshold))
        {
            MoveCursor(ShapeManager.direction.up);
        }
        else
        {
            // If x is within ±0.25 here no move happens, for example (0.1, 0.1) or (0.25, 0.9).
            if (move_value.x > horizontalThreshold)
            {
                if (move_value.y >= verticalThreshold)
                {
                    MoveCursor(ShapeManager.direction.up_right);
                }
                else if (move_value.y < -verticalThreshold)
                {
                    MoveCursor(ShapeManager.direction.down_right);
                }
                else
                {
                    MoveCursor(ShapeManager.direction.right);
                }
            }
            else if (move_value.x < -horizontalThreshold)
            {
                if (move_value.y >= verticalThreshold)
                {
                    MoveCursor(ShapeManager.direction.up_left);
                }
                else if (move_value.y < -verticalThreshold)
                {
                    MoveCursor(ShapeManager.direction.down_left);
                }
                else
                {
                    MoveCursor(ShapeManager.direction.left);
                }
            }
        }
    }

    /// <summary>
    /// Dead-zone size for each axis of the move vector.
    /// </summary>
    const float horizontalThreshold = 0.25f;
    const float verticalThreshold =  0.25f;
    const float diagonalThreshold =  0.25f;
    
    /// <summary>
    /// Alternative mapping that favours horizontal moves: any x beyond the dead zone moves left or
    /// right, or up-left/up-right when y &gt;= 0.25, and it has no down-diagonals.
    /// </summary>
    void Safe(InputAction.CallbackContext obj)
    {
        Vector2 move_value = obj.ReadValue<Vector2>();
        
        if (move_value.x > horizontalThreshold)
        {
            if (move_value.y >= verticalThreshold)
            {
                MoveCursor(ShapeManager.direction.up_right);
            }
            else
            {
                MoveCursor(ShapeManager.direction.right);
            }
        }
        else if (move_value.x < -horizontalThreshold)
        {
            if (move_value.y >= verticalThreshold)
            {
                MoveCursor(ShapeManager.direction.up_left);
            }
            else
            {
                MoveCursor(ShapeManager.direction.left);
            }
        }
        else if (move_value.y < -verticalThreshold)
        {
            MoveCursor(ShapeManager.direction.down);
        }
        else if (move_value.y > verticalThreshold)
        {
            MoveCursor(ShapeManager.direction.up);
        }
    }

    void MoveCursor(ShapeManager.direction direction)
    {
        GridCell cell = null;
        if (currentCell == null)
            return;

        // If there is no neighbour in this direction, the cursor stays where it is.
        cell = XManager.GetCellViaDirection(ref cell,ref currentCell, direction);
        if (cell != null)
        {

            // While swiping, the move must extend the swipe: ShapeSwipe decides whether it
            // succeeds, is swiped off (the cursor returns to the previous cell) or fails
            // (failed-move animation, the cursor stays). If the cell has no X, nothing happens.
            if (CursorCell.IsSwiping)
            {
                X xVariant = ShapeSwipe.GetX_ForController(cell);
                if (xVariant != null)
                {
                    ShapeSwipe.SetPotentialXForChecking(xVariant);

                    ShapeSwipe.SwipeResult swipeResult = ShapeSwipe.CheckConditions();

                    if(swipeResult.swipedOff)
                    {
                        SetCell(swipeResult.previousGridCell);

                    }else if(swipeResult.success)
                    {
                        SetCell(cell);
                    }
                    else
                    {

                        CursorCell.MoveFailed();
                    }
                }
            }
            else
            {
                // Without a swipe the cursor only lands on cells that allow a seed drop.
                if (XManager.IsSeedDropAvailable(cell.gridState))
                {
                    SetCell(cell);

                }
                else
                {
                    // Otherwise it keeps stepping in the same direction past blocked cells until
                    // one allows a seed drop, or stays put if the grid edge comes first; for
                    // example, moving right over two blocked cells lands on the third.
                    bool doSearch = false;
                    // This local shadows the field, so the stepping does not move the real cursor
                    // before SetCell runs.
                    GridCell currentCell = cell;
                    GridCell cellResult = null;
                    while (doSearch == false) // tot wees er een 'goed' resultaat uit is
                    {
                        //get cell via direction
                        //als dit gelukt is check voor seeddrop had allowed 
                        //als dat gelukt is tot doesearch == true
                        cellResult = null;
                        XManager.GetCellViaDirection(ref cellResult, ref currentCell, direction);
                        currentCell = cellResult;

                        if (cellResult == null)// geen resultaat om in te moven dan ook stilstaan
                        {
                            doSearch = true;
                            break;
                        }
                        else if (XManager.IsSeedDropAvailable(cellResult.gridState))
                        {
                            doSearch = true;
                        }
                    }
                    if(cellResult != null)
                        SetCell(cellResult);

                }
            }
        }
        else
        {
            //This direction(s) are not allowed for the cursor to move
        }

        void SetCell(GridCell cell)
        {
            // Setting CurrentCell updates the target that Update eases toward; tutorial hints are
            // refreshed only when no swipe is in progress.
            CurrentCell = cell;
            if(Game.IsPlayingTutorial == true)
            {
                if(!CursorCell.IsSwiping)//Since we cant put extra icons
                {
                    // If we have the tutorial input on pick this needs to be checked
                    CheckShowCorrectTutButton(cell);

                }
            }
        }

    }

    /// <summary>
    /// Picks the tutorial button hint for a cell from the tutorial's current expected input; for
    /// any input other than HybridMove or Tap nothing changes.
    /// </summary>
    void CheckShowCorrectTutButton(GridCell cell)
    {
        if(Game._TutHL.GetCurrentTutInput == TutorialHighlight.PlayerInput.HybridMove)
        {

            // The choise is between tapping and seleting this one.
            if (Game._TutHL.CheckCellLocations(cell.row, cell.column))
            {
                //Show the select and no the move
                TutorialInteraction.SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType.Throw_Select);
                // On a tutorial location selecting is the next step, so Select shows; elsewhere
                // the player has to move first, so Move shows.
                TutorialInteraction.MoveBtnShow = false;
                TutorialInteraction.SelectBtnShow = true;
            }
            else
            {
                TutorialInteraction.SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType.Move);
                TutorialInteraction.MoveBtnShow = true;
                TutorialInteraction.SelectBtnShow = false;

            }
            TutorialInteraction.QThrowBtnShow = false;
        }
        else if(Game._TutHL.GetCurrentTutInput == TutorialHighlight.PlayerInput.Tap)
        {
            // In the tap column, the column's first cell shows Select and any other cell of that
            // column shows Quickthrow. With tap column 2 and the cursor on a non-first cell of
            // column 2, Quickthrow shows, and every other case falls through to the Move hint
            // below.
            if(XManager.GridCells.Contains(cell))
            {
                // Check false, it can only ever be in one variant of thes firstcell iterators
                for (int i = 0; i < XManager.FirstCells.Count; i++)
                {
                    if (cell.column == _TutHL.currentTapColumn)
                    {
                        if (XManager.FirstCells[i].column == cell.column)
                        {
                            if (XManager.FirstCells[i] == cell)
                            {
                                TutorialInteraction.SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType.Throw_Select);
                                TutorialInteraction.SelectBtnShow = true;
                                TutorialInteraction.QThrowBtnShow = false;

                            }
                            else
                            {
                                TutorialInteraction.SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType.Quickthrow);
                                TutorialInteraction.SelectBtnShow = false;
                                TutorialInteraction.QThrowBtnShow = true;
                            }
                            TutorialInteraction.MoveBtnShow = false;
                            // Returning skips the Move hint below.
                            return;
                        }
                        
                    }
                }               
                
            }
            TutorialInteraction.SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType.Move);
            TutorialInteraction.MoveBtnShow = true;
            TutorialInteraction.SelectBtnShow = false;
            TutorialInteraction.QThrowBtnShow = false;

        }

    }


    void SetShowDefaultTutIcons(bool defaultShow)
    {

        // True hides every tutorial icon through HideAll, and false restores them through ReApply.
        if (defaultShow) // Only show cursor when gamepad is enabled
        {
            TutorialInteraction.HideAll();
        }
        else
        {
            TutorialInteraction.ReApply();
        }

    }

}

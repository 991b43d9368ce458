/*
 * Reads pointer input each frame in one of two modes chosen through CaseSwipe. In normal mode, the
 * player drags a path across orthogonally adjacent pieces of the same colour. In switch mode, the
 * player picks two adjacent pieces to swap. The path is stored in three lists kept in step: the
 * cells, the pieces those cells held when added, and one direction for each step between
 * consecutive cells. When the pointer is released, ShapeManager tests the direction list against
 * the current shape, and ResetShapeSwipping then clears every list. The neighbour arithmetic
 * treats cellNum as a row-major index, cellNum = row * numberOfColums + column.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.InputSystem;

public class ShapeSwipe : MonoBehaviour
{
    public struct SwipeResult
    {
        public bool success;
        public bool swipedOff;
        public GridCell previousGridCell;
    }

    [SerializeField]
    private ShapeManager ShapeManagerS;

    [SerializeField]
    private Game _Game;

    [SerializeField]
    private SoundBehaviours _Sounds;
    [SerializeField]
    private XManager XManagerScript;
    [SerializeField]
    private UITargetShape _TargetShapes;

    /// <summary>
    /// Holds one entry fewer than combinationCell, since each direction is the step from one path
    /// cell to the next.
    /// </summary>
    private List<ShapeManager.direction> currentCombination = new List<ShapeManager.direction>();
    private List<GridCell> combinationCell = new List<GridCell>();
    /// <summary>
    /// Records which piece each path cell held when it was added. CheckAllComboCells compares
    /// against it to notice a piece that was removed or replaced during the drag.
    /// </summary>
    private List<X> combinationX = new List<X>();

    private List<X> SwapCells = new List<X>();
    private List<X> AllowedSwaps = new List<X>();

    /// <summary>
    /// Swipe state: 1 waits for a press with a started path, 2 looks for a hovered neighbour, and 3
    /// validates that neighbour. State 4 does nothing.
    /// </summary>
    private int caseSwitch = 1;

    /// <summary>
    /// Is false from the start of a drag until the next reset, so a release triggers
    /// CheckShapeMatch once and not on every unpressed frame.
    /// </summary>
    private bool hasReset = true;

    public int CaseSwipe
    {
        set
        {
            SwipeMode = value;
        }
    }

    private int SwipeMode;

    const int NORMAL = 0;
    const int SWITCHX = 1;

    void Update()
    {
        // A SwipeMode other than 0 or 1 makes Update do nothing.
        switch (SwipeMode)
        {
            case NORMAL:
                NormalSwipe();
                break;
            case SWITCHX:
                SwitchSwipe();
                break;
        }
    }

    private void SwitchSwipe()
    {
        // Runs on every held frame. Staying on the first piece adds nothing, because AddSwapCell
        // ignores a cell that is not a neighbour of the first one.
        if (Pointer.current.press.isPressed)
        {
            X hitX = DoRaycast();
            if (hitX != null)
            {
                AddSwapCell(hitX);
            }
        }
    }

    private X GetX_WithRayCast()
    {

        // Needs at least one path cell. Only in-use orthogonal neighbours of the last cell can be
        // hit, so moving diagonally or skipping a cell returns null.
        List<GridCell> neighbours = GetNeighbours(combinationCell[combinationCell.Count - 1]);
        Pointer pointer = Pointer.current;
        Vector2 mousePos = _Game.mainCam.ScreenToWorldPoint(pointer.position.ReadValue());

        for (int i = 0; i < neighbours.Count; i++)
        {
            if (neighbours[i].inUse)
            {
                // OverlapPoint returns one collider at the world point, and that collider must be
                // the neighbour's own background collider to count as a hit.
                if (neighbours[i].BackgroundScript.XBCollider == Physics2D.OverlapPoint(mousePos))
                {
                    return neighbours[i]._X_;
                }
            }
        }
        return null;

    }

    /// <summary>
    /// Applies the same adjacency and in-use test as the raycast path, but to a cell handed in
    /// directly.
    /// </summary>
    internal X GetX_ForController(GridCell newPotentialCell)
    {
        if (GetNeighbours(combinationCell[combinationCell.Count - 1]).Contains(newPotentialCell))
        {
            if (newPotentialCell.inUse)
            {
                return newPotentialCell._X_;
            }
        }
        return null;
    }

    void NormalSwipe()
    {
        Pointer pointer = Pointer.current;
        // A release after a drag has begun ends the swipe, whether or not a shape results.
        if (!pointer.press.isPressed && hasReset == false)
        {
            CheckShapeMatch(out bool foundShape);
        }
        CheckAllComboCells();

        switch (caseSwitch)
        {
            case 1:
                // The state advances only once AddCombination has put a first cell into the path.
                if (pointer.press.isPressed && combinationCell.Count >= 1)
                {
                    caseSwitch = 2;
                    hasReset = false;
                }
                break;
            case 2:
                // A hit moves to state 3, and CheckConditions then runs on the next frame.
                X hitX = GetX_WithRayCast();
                if (hitX != null)
                {
                    SetPotentialXForChecking(hitX);
                    caseSwitch = 3;
                    break;
                }
                else
                {
                    if (!pointer.press.isPressed && combinationCell.Count < 1)
                    {
                        caseSwitch = 1;
                        break;
                    }
                    break;
                }
            case 3:
                CheckConditions();
                break;
            case 4:
                break;
        }
    }

    X currentHitX;

    internal X firstX;

    internal void SetPotentialXForChecking(X x)
    {
        currentHitX = x;
    }

    internal void CheckShapeMatch(out bool foundShape)
    {
        bool shapeChecked = false;
        // Example: if lowestShapeNumSwipes is 3, a path of 3 cells has only 2 directions. It is
        // not checked, and the reset below shows wrong-shape feedback.
        if (currentCombination.Count >= ShapeManagerS.CurrentShape.lowestShapeNumSwipes)
        {
            ShapeManagerS.CheckShape(currentCombination, ref combinationCell, out foundShape);
            shapeChecked = true;
        }
        else
        {
            foundShape = false;
        }
        // The flag tells the reset whether ShapeManager already handled the result. Only paths
        // that were not checked get the wrong-shape feedback.
        ResetShapeSwipping(shapeChecked);
        caseSwitch = 1;
    }


    /*
    *Resets swipe if the cell joins another cell in middle combination.
    *Also resets if the X object is sucked up.
     */
    private void CheckAllComboCells()
    {
        for (int i = 0; i < combinationCell.Count; i++)
        {
            if (combinationCell[i]._X_ == null)
            {
                ResetShapeSwipping(true);
                caseSwitch = 1;
                break;
            }
            // This indexes combinationX with the same i, which relies on both lists keeping the
            // same length and order.
            if (combinationCell[i]._X_ != combinationX[i])
            {
                ResetShapeSwipping(true);
                caseSwitch = 1;
                break;
            }
        }
    }

    /*
    *Returns bool wether the intended cell is right next to the cell currently being hovered over.
    */
    bool CheckNeighbours(int row, int col, GridCell currentCell)
    {
        // Only the four orthogonal steps count, so diagonal cells and the cell itself give false.
        if (row + 1 == currentCell.row && col == currentCell.column)
        {
            return true;
        }

        if (row - 1 == currentCell.row && col == currentCell.column)
        {
            return true;
        }

        if (row == currentCell.row && col + 1 == currentCell.column)
        {
            return true;
        }

        if (row == currentCell.row && col - 1 == currentCell.column)
        {
            return true;
        }

        return false;
    }

    internal List<GridCell> GetNeighbours(GridCell currentCell)
    {
        List<GridCell> neighbours = new List<GridCell>();

        // The column bounds stop the index from wrapping. Without them, the left neighbour of
        // column 0 would be the last cell of the row below.
        if (currentCell.column - 1 >= 0)
        {
            neighbours.Add(XManagerScript.GridCells[currentCell.cellNum - 1]);
        }
        if (currentCell.column + 1 < XManagerScript.numberOfColums)
        {
            neighbours.Add(XManagerScript.GridCells[currentCell.cellNum + 1]);
        }
        // Lower rows are at cellNum minus numberOfColums. Neighbours are returned in the order
        // left, right, down, up.
        if (currentCell.row - 1 >= 0)
        {
            neighbours.Add(XManagerScript.GridCells[currentCell.cellNum - XManagerScript.numberOfColums]);
        }
        if (currentCell.row + 1 < XManagerScript.numberOfRows)
        {
            neighbours.Add(XManagerScript.GridCells[currentCell.cellNum + XManagerScript.numberOfColums]);
        }

        return neighbours;
    }

        /// <summary>
        /// Returns true if a neighbouring cell in use has the given colour
        /// </summary>
    internal bool NeighbourHasColour(GridCell currentCell, int col)
    {
        if (currentCell.column - 1 >= 0)
        {
            if(XManagerScript.GridCells[currentCell.cellNum - 1].inUse && XManagerScript.GridCells[currentCell.cellNum - 1].colourX == col)
            {
                return true;
            }
        }
        if (currentCell.column + 1 < XManagerScript.numberOfColums)
        {
            if(XManagerScript.GridCells[currentCell.cellNum + 1].inUse && XManagerScript.GridCells[currentCell.cellNum + 1].colourX == col)
            {
                return true;
            }
        }
        if (currentCell.row - 1 >= 0)
        {
            if(XManagerScript.GridCells[currentCell.cellNum - XManagerScript.numberOfColums].inUse && XManagerScript.GridCells[currentCell.cellNum - XManagerScript.numberOfColums].colourX == col)
            {
                return true;
            }
        }
        if (currentCell.row + 1 < XManagerScript.numberOfRows)
        {
            if(XManagerScript.GridCells[currentCell.cellNum + XManagerScript.numberOfColums].inUse && XManagerScript.GridCells[currentCell.cellNum + XManagerScript.numberOfColums].colourX == col)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null when the step would leave the grid. Down is row - 1 and up is row + 1, which
    /// matches GetDir.
    /// </summary>
    internal GridCell GetNeighboursByDir(GridCell currentCell, ShapeManager.direction dir)
    {
        if (dir == ShapeManager.direction.left)
        {
            if (currentCell.column - 1 >= 0)
            {
                return XManagerScript.GridCells[currentCell.cellNum - 1];
            }
        }
        else if (dir == ShapeManager.direction.right)
        {
            if (currentCell.column + 1 < XManagerScript.numberOfColums)
            {
                return XManagerScript.GridCells[currentCell.cellNum + 1];
            }
        }
        else if (dir == ShapeManager.direction.down)
        {
            if (currentCell.row - 1 >= 0)
            {
                return XManagerScript.GridCells[currentCell.cellNum - XManagerScript.numberOfColums];
            }
        }
        else if (dir == ShapeManager.direction.up)
        {
            if (currentCell.row + 1 < XManagerScript.numberOfRows)
            {
                return XManagerScript.GridCells[currentCell.cellNum + XManagerScript.numberOfColums];
            }
        }
        return null;
    }

    /*
    *Returns the X objects neighbouring the given X.
    */
    private List<X> GetNeighboursX(X currentX)
    {
        List<X> neighbours = new List<X>();

        GridCell tempCell = null;
        if (currentX.Cell_.column - 1 >= 0)
        {
            tempCell = XManagerScript.GridCells[currentX.Cell_.cellNum - 1];

            if (tempCell._X_ != null)
            {
                neighbours.Add(tempCell._X_);
            }
        }
        tempCell = null;
        if (currentX.Cell_.column + 1 < XManagerScript.numberOfColums)
        {
            tempCell = XManagerScript.GridCells[currentX.Cell_.cellNum + 1];

            if (tempCell._X_ != null)
            {
                neighbours.Add(tempCell._X_);
            }
        }
        tempCell = null;
        if (currentX.Cell_.row - 1 >= 0)
        {
            tempCell = XManagerScript.GridCells[currentX.Cell_.cellNum - XManagerScript.numberOfColums];

            if (tempCell._X_ != null)
            {
                neighbours.Add(tempCell._X_);
            }
        }
        tempCell = null;
        if (currentX.Cell_.row + 1 < XManagerScript.numberOfRows)
        {
            tempCell = XManagerScript.GridCells[currentX.Cell_.cellNum + XManagerScript.numberOfColums];

            if (tempCell._X_ != null)
            {
                neighbours.Add(tempCell._X_);
            }
        }

        return neighbours;
    }



    /*
    *Checks whether the current X cell given is the correct colour.
    *If correct, add it to the combination list and activate its eyes.
    */
    internal SwipeResult CheckConditions()
    {         
        SwipeResult result = new SwipeResult();

        // The hovered piece is accepted only if it matches the colour of the last path piece and
        // is orthogonally adjacent to it.
        if (combinationCell[combinationCell.Count - 1]._X_ != null)
        {
            X x = combinationCell[combinationCell.Count - 1]._X_;
            int col = x.Cell_.column;
            int row = x.Cell_.row;

            bool condition = false;
            if (x.colourX == currentHitX.colourX)
            {
                condition = CheckNeighbours(row, col, currentHitX.Cell_);
                if (combinationCell.Count > 1)
                {
                    GameObject preX = combinationCell[combinationCell.Count - 2]._X_.gameObject;
                    GameObject potX = currentHitX.gameObject;

                    // Hovering the piece before the last one counts as backtracking. The last
                    // entry comes off all three lists and the line, and previousGridCell reports
                    // the new end of the path.
                    if(preX.GetInstanceID() == potX.GetInstanceID())
                    {
                        condition = false;
                        combinationCell[combinationCell.Count - 1]._X_.GetComponent<X>().SwipeOff();
                        combinationCell.RemoveAt(combinationCell.Count - 1);
                        combinationX.RemoveAt(combinationX.Count - 1);
                        currentCombination.RemoveAt(currentCombination.Count - 1);
                        _Game._XLine.RemoveSegment();

                        result.previousGridCell = combinationCell[combinationCell.Count - 1];
                        result.swipedOff = true;
                    }
                }
            }

            result.success = condition;

            // A path holds at most 5 cells. Once it has 5, any further neighbour gives success
            // false.
            if (condition && combinationCell.Count < 5)
            {
                bool tutorialCondition = true;

                // In the tutorial, once the path has at least two cells, each new cell must be
                // part of the expected swipe while the tutorial waits for swipe input.
                if(_Game.IsPlayTutorial && currentCombination.Count >= 1)
                {
                    if(_Game._TutHL.GetCurrentTutInput == TutorialHighlight.PlayerInput.Swipe)
                    {
                        tutorialCondition = _Game._TutHL.SwipeContainsCell(currentHitX.Cell_.cellNum);
                    }
                }

                if (tutorialCondition)
                {
                    if (!currentHitX.isBelowSlide)
                    {
                        _Game._XLine.AddSegment(currentHitX.Cell_.cellPosition);
                        currentHitX.OpenEyes();
                        AddCombination(currentHitX.Cell_);

                        // ShapeManager checks the partial path during the drag once it has enough
                        // directions. The final check still happens on release.
                        if (currentCombination.Count >= ShapeManagerS.CurrentShape.lowestShapeNumSwipes)
                        {
                            ShapeManagerS.CheckCorrectShape(currentCombination, combinationCell);
                        }
                    }
                }
                else
                {
                    result.success = false;
                }
            }
            else if (combinationCell.Count >= 5)
            {
                result.success = false;
            }
            caseSwitch = 1;
        }

        return result;
    }

    /*
    *Raycast from mouse position one time.
    */
    X DoRaycast()
    {
        GameObject obj = _Game.FindObject();

        if (obj != null)
        {
            // Only objects tagged "XB" count, and the piece is read from their XBackground
            // component.
            if (obj.tag == "XB")
            {
                XBackground background = obj.GetComponent<XBackground>();
                if (background._X_ != null)
                {
                    return background._X_.GetComponent<X>();
                }
            }
        }
        return null;
    }

    public void AddSwapCell(X _x)
    {
        // The first pick marks the piece, vibrates, and highlights its neighbouring pieces as swap
        // targets. During the tutorial, both branches do nothing.
        if (SwapCells.Count < 1)
        {
            if (!_Game.IsPlayTutorial)
            {
                _x.AddToSwap();
                SwapCells.Add(_x);
                VibrateManager._VM.Vibrate("Swap", 1);
                AllowedSwaps = GetNeighboursX(SwapCells[0]);

                for(int i = 0; i < AllowedSwaps.Count; i++)
                {
                    AllowedSwaps[i].ShowAllowedSwap();
                }
            }
        }
        else
        {
            if (!_Game.IsPlayTutorial)
            {
                // The second pick must be orthogonally adjacent to the first, and a valid second
                // pick swaps the pair at once.
                if (GetNeighbours(SwapCells[0].Cell_).Contains(_x.Cell_))
                {
                    VibrateManager._VM.Vibrate("Swap", 1);
                    _x.AddToSwap();
                    SwapCells.Add(_x);

                    if (SwapCells.Count >= 2)
                    {
                        DoSwap();
                    }
                }
            }
        }
    }

    void DoSwap()
    {
        X first = SwapCells[0];
        X second = SwapCells[1];

        first.RemoveSwap();

        // Both cells are read before NewCell reassigns them, so each piece is given the other's
        // original cell.
        GridCell firstCell = SwapCells[0].Cell_;
        GridCell secondCell = SwapCells[1].Cell_;

        // Cancelling running tweens keeps an earlier move from fighting the 2-second elastic move
        // to the other piece's position.
        LeanTween.cancel(first.gameObject);
        LeanTween.cancel(second.gameObject);

        LeanTween.move(first.gameObject, second.Cell_.cellPosition, 2).setEase(LeanTweenType.easeOutElastic);
        LeanTween.move(second.gameObject, first.Cell_.cellPosition, 2).setEase(LeanTweenType.easeOutElastic);

        first.NewCell(secondCell);
        second.NewCell(firstCell);
        SwapReset();
    }

    /// <summary>
    /// Clears swap marks on the selected pieces and the highlighted neighbours, which leaves swap
    /// mode ready for a new first pick.
    /// </summary>
    public void SwapReset()
    {
        for(int i = 0; i < SwapCells.Count; i++)
        {
            SwapCells[i].RemoveSwap();
        }

        for(int i = 0; i < AllowedSwaps.Count; i++)
        {
            AllowedSwaps[i].RemoveSwap();
        }
        
        SwapCells.Clear();
        AllowedSwaps.Clear();
    }

    public void AddCombination(GridCell cell)
    {
        combinationCell.Add(cell);
        combinationX.Add(cell._X_);

        // The pop index is the path length minus one, and PlayPop clamps it to 0..4.
        _Sounds.PlayPop(combinationCell.Count - 1);

        if (combinationCell.Count >= 2)
        {
            ShapeManagerS.CheckingShape = true;
            // The direction comes from the column and row change since the previous cell. For
            // example, a move from (column 2, row 2) to (column 3, row 2) gives dx 1 and dy 0,
            // which is right.
            ShapeManager.direction newDir = GetDir(combinationCell[combinationCell.Count - 1].column - combinationCell[combinationCell.Count - 2].column, combinationCell[combinationCell.Count - 1].row - combinationCell[combinationCell.Count - 2].row);
            _Game._XLine.AddAnimation(newDir, combinationCell[combinationCell.Count - 2].cellPosition);
            currentCombination.Add(newDir);
        }
    }

    private ShapeManager.direction GetDir(int xDir, int yDir)
    {
        if (xDir == 0 && yDir == 1)
        {
            return ShapeManager.direction.up;
        }
        else if (xDir == 0 && yDir == -1)
        {
            return ShapeManager.direction.down;
        }
        else if (xDir == 1 && yDir == 0)
        {
            return ShapeManager.direction.right;
        }
        else
        {
            // Any delta not matched above gives left, including diagonal or zero deltas.
            return ShapeManager.direction.left;
        }
    }

    /*
    *Resets Combination Cells' states.
    */
    public void ResetShapeSwipping(bool shapeC = false)
    {
        // With shapeC false and a path of at least 2 cells, the reset shows wrong-shape feedback
        // and resets the piece animations.
        if (!shapeC)
        {
            if (combinationCell.Count >= 2)
            {
                _TargetShapes.WrongShape();
                for (int i = 0; i < combinationCell.Count; i++)
                {
                    // Like the loop below, a path cell whose piece is gone is skipped.
                    if (combinationCell[i]._X_ != null)
                        combinationCell[i]._X_.ActivateWrongShape();
                }
            }
        }
        for (int i = 0; i < combinationCell.Count; i++)
        {
            if (combinationCell[i] != null)
            {
                combinationCell[i].BackgroundScript.ResetFromSwipe();
                if (!shapeC)
                {
                    if (combinationCell[i]._X_ != null)
                    {
                        combinationCell[i]._X_.ResetAnim();
                    }
                }
            }
        }
        // Resets the animations of the pieces recorded in the snapshot, which can differ from the
        // pieces now in those cells.
        for(int i = 0; i < combinationX.Count; i++)
        {
            combinationX[i].ResetAnim();
        }

        _Game._XLine.ResetLine();
        ShapeManagerS.Reset();
        currentCombination.Clear();
        combinationCell.Clear();
        combinationX.Clear();
        caseSwitch = 1;

        // Setting the flag here means the next release only evaluates a path after a new press has
        // started one.
        hasReset = true;
    }
}

/*
 * Clears matched pieces from the grid, drops the remaining pieces into the freed rows, and then
 * runs slides of pieces into neighbouring columns. ShapeFound sorts the matched cells into bubble,
 * ice and plain lists and handles one column at a time: ice first, then bubbles, then removal of
 * plain pieces, then the drop. DefineAndOrderCells, SetNewDestinations and ReOrderSeeds form the
 * shared drop pipeline, also used by ManualReorderSeeds and ManualReorderBelowOrAboveRotation.
 * CheckSlides moves one piece per pass and keeps checkingSlides set until a pass finds nothing to
 * slide; callers that must not block pass byPass. A shared removeTime value staggers the removal
 * and drop animations within a column.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GridRestructure : MonoBehaviour
{

    /// <summary>
    /// Set by MStart; every method below reads the grid through it, so MStart must run before any
    /// of them.
    /// </summary>
    private XManager _Xman;
    private ShuffleManager _ShuffleMan;

    private Game _Game { get{ return _Xman._Game_; } }

    public PlaySoundChild _Sound;
    public LeanTweenType xDropTweenType;
    public LeanTweenType xSlideTweenType;
    /// <summary>
    /// Length of the drop tween used by ReOrderSeeds; slideTweenDuration is used for sideways
    /// slides in CheckSlides.
    /// </summary>
    public float tweenDuration;
    public float slideTweenDuration;

    [SerializeField] private RoundManagerChecks _RMC;
    [SerializeField] private TortevoInGame _TortevoInGame;
    [SerializeField] private Score _Score;

    /// <summary>
    /// Pieces that are in the middle of a slide, so CheckSlides does not start a second slide on
    /// the same piece.
    /// </summary>
    List<X> slidingXs = new List<X>();
    /// <summary>
    /// Stays true from the start of a CheckSlides pass until a pass finds no slide; ShapeFound and
    /// non-bypassing CheckSlides calls wait on it.
    /// </summary>
    internal bool checkingSlides = false;
    internal bool checkingSlidesInProgress = false;

    /// <summary>
    /// These three arrays are indexed by a piece's colourX in SwipedCellActions, so each needs an
    /// entry for every colour value in use.
    /// </summary>
    public Material[] spiritSeedMat;
    public Color[] spiritSeedCol;
    public SpiritCollider[] seedStatueColliders;

    /// <summary>
    /// Added to the swipe counter for each popped bubble unless the match came from a reward.
    /// </summary>
    public const int bubbleIncrease = 2;

    public Transform bubbleTempParent;

	internal void MStart( XManager xman, ShuffleManager SM ) {
		_Xman = xman;
		_ShuffleMan = SM;
	}

    /// <summary>
    /// Removes a matched combination and refills the affected columns, then waits for all slides to
    /// finish. Cells with no piece are removed from the caller's CellCombination list. Bubble cells
    /// pop but keep their piece, state 4 ice thaws without losing its piece, and the other matched
    /// cells lose their pieces. After the columns are handled it runs CheckSlides, reports the
    /// popped bubble count, and rescans the grid when bubbles or ice were involved.
    /// </summary>
    public IEnumerator ShapeFound(List<GridCell> CellCombination, bool fromSwiping, bool fromReward)
    {
        //remove stuff from the grid that was found in the combo

        List<GridCell> swipedCells = new List<GridCell>();
        List<GridCell> _bubbleCells = new List<GridCell>();
        List<GridCell> _iceBlocks = new List<GridCell>();
        float removeTime = 0.01f;

        swipedCells.Sort((s1, s2) => s1.row.CompareTo(s2.row));

        List<int> columsToLook = new List<int>();
        // Removing an entry shifts the later entries down, so i-- makes the next pass read the
        // entry that moved into index i.
        for (int i = 0; i < CellCombination.Count; i++)
        {

            if (CellCombination[i]._X_ != null)
            {
                // Bubble cells are flagged as swiped but kept out of swipedCells, so
                // SwipedCellActions never removes their piece.
                if (CellCombination[i]._X_.isGoingToHaveBubble || CellCombination[i]._X_.hasBubble)
                {
                    if (_bubbleCells.Contains(CellCombination[i]) == false)
                    {
                        _bubbleCells.Add(CellCombination[i]);
                        CellCombination[i].beenSwiped = true;
                    }
                }
                else if (XManager.IsIceBlock( CellCombination[i].gridState ))
                {
                    
                    if (_iceBlocks.Contains(CellCombination[i]) == false)
                    {
                        _iceBlocks.Add(CellCombination[i]);

                        // Only state 4 is excluded from clearing: it is marked as not swiped and
                        // kept out of swipedCells, so its piece is not removed in this pass (the
                        // ice pass thaws the cell to state 0 before the column is sorted). Other
                        // ice states are cleared as usual.
                        if (CellCombination[i].gridState != 4)
                        {
                            if (swipedCells.Contains(CellCombination[i]) == false)
                            {
                                swipedCells.Add(CellCombination[i]);
                            }
                        }
                        else
                        {
                            CellCombination[i].beenSwiped = false;
                        }
                    }
                }
                else
                {
                        // Any other matched cell holding a piece is queued for removal.
                        if (swipedCells.Contains(CellCombination[i]) == false)
                        {
                        
                            swipedCells.Add(CellCombination[i]);
                        }
                }
            }
            else
            {
                CellCombination.RemoveAt(i);
                i--;

            }
        }
        _bubbleCells.Sort((s1, s2) => s1.row.CompareTo(s2.row));
        _iceBlocks.Sort((s1, s2) => s1.row.CompareTo(s2.row));


        // beenSwiped is what DefineAndOrderCells uses to split each column into cleared and
        // remaining cells.
        for (int i = 0; i < swipedCells.Count; i++)
        {
            swipedCells[i].beenSwiped = true;
            columsToLook.Add(swipedCells[i].column);
        }
        for (int i = 0; i < _bubbleCells.Count; i++)
        {
            columsToLook.Add(_bubbleCells[i].column);
        }
        for (int i = 0; i < _iceBlocks.Count; i++)
        {
            columsToLook.Add(_iceBlocks[i].column);
        }

        //Duplicates count once
        columsToLook = columsToLook.Distinct().ToList();

        List<GridCell> allCellsInColum = new List<GridCell>();
        List<GridCell> unswipedCells = new List<GridCell>();
        List<GridCell> _swipedCells = new List<GridCell>();
        List<X> unswipedXs = new List<X>();
        List<int> newDestinations = new List<int>();
        List<int> nonDropLocations = new List<int>();
        List<GridCell> tempSwipeCellCombo = new List<GridCell>();

        for (int i = 0; i < columsToLook.Count; i++)
        {
            allCellsInColum.Clear();
            GetAllCellsInColumns(ref allCellsInColum, columsToLook[i]);

            unswipedCells.Clear();
            _swipedCells.Clear();
            unswipedXs.Clear();
            nonDropLocations.Clear();


            // Ice runs before DefineAndOrderCells so that thawed or weakened states already count
            // when blocking rows and free rows are worked out.
            IceBlockCellLogic(ref _iceBlocks, ref removeTime, columsToLook[i]);

            DefineAndOrderCells(ref allCellsInColum, columsToLook[i], ref unswipedCells, ref unswipedXs, ref _swipedCells, ref nonDropLocations);
            
            newDestinations.Clear();

            // Collects one start cell per ice-free run of this column's matched cells. Each of
            // these cells bounds its own drop below.
            FindCellThatsNotIce(columsToLook[i], CellCombination, ref tempSwipeCellCombo);

            BubbleCellLogic(ref _bubbleCells, ref removeTime, columsToLook[i], fromReward);

            //add actions swipped cells
            //remove all seeds
            SwipedCellActions(ref _swipedCells, ref removeTime, ref fromSwiping, columsToLook[i], ref _bubbleCells);

            // The j--, j++ pair leaves j at 0. Each pass handles the first segment cell and then
            // removes it, so the loop ends once the list is empty.
            for (int j = 0; j < tempSwipeCellCombo.Count; j--, j++)
            {
                // SetNewDestinations removes entries from the piece list, so each segment gets a
                // fresh copy of the column's remaining pieces.
                List<X> tempUnSwipedXs = new List<X>();
                tempUnSwipedXs = unswipedXs.ToList();
                SetNewDestinations(ref newDestinations, ref allCellsInColum, ref tempUnSwipedXs, columsToLook[i], ref nonDropLocations, ref _swipedCells, ref CellCombination, tempSwipeCellCombo[j]);

                ReOrderSeeds(ref tempUnSwipedXs, ref newDestinations, ref removeTime, columsToLook[i]);
                tempSwipeCellCombo.RemoveAt(j);
            }

        }

        //after all this check the slides
        yield return StartCoroutine(CheckSlides());

        _TortevoInGame.PoppedBubble(_bubbleCells.Count);

        // CheckSlides can return while a chained slide pass is still running, so this waits for
        // the flag that the last pass clears.
        yield return new WaitUntil(() => checkingSlides == false);

        // Popping bubbles or ice changes which cells can hold pieces, so the grid's first cells
        // and player locations are scanned again.
        if (_bubbleCells.Count > 0 || _iceBlocks.Count > 0)
        {
            _Xman.FindAllFirstCells();
            _Xman.CheckAnyPlayerLocations();
        }

        yield return null;

    }

    /// <summary>
    /// Slides at most one piece into a neighbouring column per pass, using each slide cell in
    /// _Xman._slides. A slide starts a reorder that starts a new pass, and checkingSlides stays
    /// true along that chain. byPass skips the wait on checkingSlides, which a call made from
    /// inside that chain needs, because the flag is still set there.
    /// </summary>
    internal IEnumerator CheckSlides(bool byPass = false)
    {
        checkingSlidesInProgress = true;
        if (byPass == false)
        {
            yield return new WaitUntil(() => checkingSlides == false);
        }

        checkingSlidesInProgress = true;

        checkingSlides = true;

        List<int> colums = new List<int>();

        X xScipt = null;

        bool completedSlideCheck = true;
        for (int i = 0; i < _Xman._slides.Count; i++)
        {
            // The candidate piece sits in the cell at row + 1 of the slide cell.
            GridCell gridCell = _Xman.FindCell(_Xman._slides[i].row + 1, _Xman._slides[i].column);
            if (gridCell != null)
            {
                if (gridCell.inUse == true)
                {
                    // A piece is skipped if it is already sliding or if its cell cannot take a
                    // free piece.
                    if (slidingXs.Contains(gridCell._X_) == false && (XManager.IsNonTrappedSeedCell(gridCell.gridState)))
                    {
                        xScipt = gridCell._X_;

                        yield return new WaitUntil(() => xScipt.SnapScript_.isSetToLauncher == false);

                        //the direction to slide to
                        int dir = 0;
                        // MustFall sends the piece one column lower (-1) and Falling sends it one
                        // column higher (+1). Any other state leaves dir at 0, so the target is
                        // the slide cell itself.
                        if (_Xman._slides[i].gridState == GridCell.GridCellState.MustFall)
                        {
                            dir = -1;
                        }
                        else if (_Xman._slides[i].gridState == GridCell.GridCellState.Falling)
                        {
                            dir = 1;
                        }

                        //get the spot the x is going to
                        GridCell cellToSlideTo = _Xman.FindCell(_Xman._slides[i].row, _Xman._slides[i].column + dir);



                        // The target must be empty and able to hold a free piece; otherwise the
                        // next slide cell is tried.
                        if (cellToSlideTo != null && XManager.IsNonTrappedSeedCell(cellToSlideTo.gridState) && cellToSlideTo.inUse == false)
                        {
                            bool reOrder = false;
                            //mark the is slideing colum

                            _Xman._ColsActiveInSliding.Add(cellToSlideTo.column);

                            _Sound.PlayClip(10);
                            slidingXs.Add(xScipt);
                            XSnapPosition xSnap = xScipt.GetComponent<XSnapPosition>();

                            // After the pause the source cell is checked again, because the piece
                            // may have been moved during the wait.
                            yield return new WaitForSeconds(0.25f);

                            if (gridCell.inUse == true)
                            {
                                reOrder = true;
                                colums.Add(gridCell.column);
                                colums.Add(cellToSlideTo.column);

                                GridCell slide = _Xman._slides[i];

                                xScipt = gridCell._X_;

                                // The piece is detached from its old cell before NewCell binds it
                                // to the target.
                                gridCell.TempReset();

                                //assign new cells
                                xScipt.NewCell(cellToSlideTo);
                                // Moving the piece to the end of its sibling list draws it above
                                // the others while it travels.
                                xScipt.seedParentTransform.SetAsLastSibling();


                                slide.BackgroundScript.ActivateSlide();

                                // Any running tween is cancelled first, so it cannot pull the
                                // piece back toward its old target.
                                LeanTween.cancel(xSnap.TweenId);
                                xSnap.MoveToNewTarget(cellToSlideTo.background, xSlideTweenType, slideTweenDuration);
                                if (xScipt.SnapScript_.tweening == true)
                                {
                                    // Once 70% of the slide tween has played, the column above the
                                    // slide cell is reordered, so pieces there start filling the
                                    // gap before the slide ends.
                                    yield return new WaitForSeconds(slideTweenDuration * 0.7f);
                                    ManualReorderBelowOrAboveRotation(slide, false);
                                }
                                else
                                {

                                    ManualReorderBelowOrAboveRotation(slide, false);


                                }


                            }

                            slidingXs.Remove(xScipt);
                            _Xman._ColsActiveInSliding.Remove(cellToSlideTo.column);

                            if (reOrder == true)
                            {


                                // Refills the target column under the piece that arrived. This
                                // reorder starts the next CheckSlides pass, so completedSlideCheck
                                // is cleared and checkingSlides stays true for that pass.
                                ManualReorderBelowOrAboveRotation(cellToSlideTo, true);

                                _Xman.FindAllFirstCells();

                                completedSlideCheck = false;


                            }
                            // Only one slide is handled per pass; later slides are left to the
                            // chained pass.
                            break;
                        }

                    }
                }
            }
        }

        // Runs only when no slide happened, and ends the chain.
        if (completedSlideCheck == true)
        {
            checkingSlidesInProgress = false;

            // Unity stops a coroutine by name only if it was started by name. Stopping and
            // restarting it here resets its 0.5 second delay on every completed check.
            StopCoroutine("CheckSegmentShuffle");
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            // After two frames the flag is read again. If another pass has set it in the meantime,
            // the hide call is skipped.
            if (checkingSlidesInProgress == false)
            {
                _Xman.CheckToHideNoInteractions();
            }

            StartCoroutine("CheckSegmentShuffle");

            checkingSlides = false;
        }


        checkingSlidesInProgress = false;
        yield return null;
    }


    /// <summary>
    /// After half a second, asks the shuffle manager to check for segmented cells, except while the
    /// round is rewarding.
    /// </summary>
    IEnumerator CheckSegmentShuffle()
    {
        yield return new WaitForSeconds(0.5f);

        if(_Xman.roundRewarding == false)
        {
            _ShuffleMan.CheckSegmentedCells();
        }
    }

    /// <summary>
    /// Appends every grid cell in column col to the list, in the order _Xman.GridCells holds them,
    /// without clearing the list first.
    /// </summary>
    void GetAllCellsInColumns(ref List<GridCell> allCellsInColum, int col)
    {

        for (int i = 0; i < _Xman.GridCells.Count; i++)
        {
            if (_Xman.GridCells[i].column == col)
            {
                allCellsInColum.Add(_Xman.GridCells[i]);
            }
        }
    }


    /// <summary>
    /// Splits a column's cells without sorting them. Blocking rows go to nonDropLocations, and
    /// occupied unswiped cells go to the remaining lists. Swiped cells go to swipedCells, and those
    /// that hold a bubble also stay among the remaining pieces, so a popped bubble's piece still
    /// takes part in the drop.
    /// </summary>
    void DefineAndOrderCells(ref List<GridCell> allCellsInColum, int col, ref List<GridCell> unswipedCells, ref List<X> unswipedXs, ref List<GridCell> swipedCells, ref List<int> nonDropLocations)
    {
        for (int i = 0; i < allCellsInColum.Count; i++)
        {
            if(XManager.CannotPassThroughCell(allCellsInColum[i].gridState))
            {
                nonDropLocations.Add(allCellsInColum[i].row);
            }

            if (allCellsInColum[i].inUse == true)
            {
                if (allCellsInColum[i].beenSwiped == false)
                {
                    unswipedCells.Add(allCellsInColum[i]);
                    unswipedXs.Add(allCellsInColum[i]._X_);
                }
                else
                {
                    swipedCells.Add(allCellsInColum[i]);
                    if (allCellsInColum[i]._X_.hasBubble || allCellsInColum[i]._X_.isGoingToHaveBubble)
                    {
                        unswipedCells.Add(allCellsInColum[i]);
                        unswipedXs.Add(allCellsInColum[i]._X_);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Pairs the i-th remaining piece with the i-th destination row and moves it there. Pieces with
    /// no matching destination, or whose cell is no longer in this column or cannot hold a free
    /// piece, stay where they are. removeTime is passed to the tween as a delay, so drops start
    /// after that column's removals.
    /// </summary>
    void ReOrderSeeds(ref List<X> unswipedXs, ref List<int> newDestinations, ref float removeTime, int col)
    {
        for (int i = 0; i < unswipedXs.Count; i++)
        {
            if (unswipedXs[i].Cell_.column == col && (XManager.IsNonTrappedSeedCell(unswipedXs[i].Cell_.gridState) && i < newDestinations.Count) && newDestinations[i] >= 0)
            {
                X x = unswipedXs[i];
                XSnapPosition xSnapPosition = unswipedXs[i].GetComponent<XSnapPosition>();

                GridCell destinationCell = _Xman.FindCell(newDestinations[i], col);

                //update the x 
                //update the grid col,
                //update the launcher


                unswipedXs[i].Cell_.TempReset();
                x.NewCell(destinationCell);


                LeanTween.cancel(xSnapPosition.gameObject);
                xSnapPosition.MoveToNewTarget(destinationCell.background, xDropTweenType, tweenDuration,  removeTime);

                //move to new row number
            }
        }
    }



    /// <summary>
    /// Builds the destination rows for one drop. It starts with every row in the column that can
    /// hold a free piece. It then finds the nearest blocking rows at or below and at or above
    /// swipedCell. Pieces and destinations are kept only strictly between those two rows. Example:
    /// blocking rows [3, 7] and a swiped cell at row 5 give bounds 3 and 7, so only rows 4 to 6
    /// remain.
    /// </summary>
    void SetNewDestinations(ref List<int> newDestinations, ref List<GridCell> allCellsInColum, ref List<X> unswipedXs, int col, ref List<int> nonDropLocations, ref List<GridCell> swipedCells, ref List<GridCell> actualCellCombo, GridCell swipedCell)
    {
        //check where the cells will be dropped to

        newDestinations.Clear();


        int nonDropIndex = 0;

        //ENPTY SPOTS
        for (int i = 0; i < allCellsInColum.Count; i++)
        {
            if (allCellsInColum[i].column == col && XManager.IsNonTrappedSeedCell(allCellsInColum[i].gridState))
            {
                newDestinations.Add(allCellsInColum[i].row);
            }
        }

        nonDropIndex = 0;
        int farUnderSwipedCell = -1;
        int farOverSwipedCell = -1;
        int amountToGoBelow = 0;

        if (swipedCell != null)
        {
            //find valid non empty spots below the swiped spot
            for (int i = 0; i < nonDropLocations.Count; i++)
            {
                // Keeps the highest blocking row that is not above the swiped row; at row 5 with
                // blocks [3, 7] this selects 3.
                if (nonDropLocations[i] <= swipedCell.row && nonDropLocations[i] >= amountToGoBelow)
                {
                    farUnderSwipedCell = i;
                    amountToGoBelow = nonDropLocations[i];
                }
            }

            //find valid non empty spots above the swiped spot
            int amountToGoUp = 100;
            for (int i = nonDropLocations.Count - 1; i >= 0; i--)
            {
                // Walks backwards to keep the lowest blocking row that is not below the swiped
                // row; here that is 7.
                if (nonDropLocations[i] >= swipedCell.row && nonDropLocations[i] <= amountToGoUp)
                {
                    farOverSwipedCell = i;
                    amountToGoUp = nonDropLocations[i];
                }
            }
        }


        //check where the direct valid spot is above the swipped spots
        int lowestPossibleRow = -1;
        int highestPossibleRow = 100;

        if (farUnderSwipedCell >= 0)
        {
            lowestPossibleRow = nonDropLocations[farUnderSwipedCell];
        }
        else
        {
            lowestPossibleRow = -1;
        }

        if (farOverSwipedCell >= 0)
        {
            highestPossibleRow = nonDropLocations[farOverSwipedCell];
        }
        else
        {
            // Without a blocking row above, the bound is the row count, so every valid row on that
            // side stays.
            highestPossibleRow = _Xman.numberOfRows;
        }

        for (int i = 0; i < unswipedXs.Count; i++)
        {
            // Pieces are only filtered when the column has blocking cells. Pieces without a cell
            // are dropped here as well.
            if (nonDropLocations.Count > 0)
            {
                //the swipped spot and the lowest possible row aren't far
                //remove empty spots below
                if (unswipedXs[i].Cell_ != null)
                {
                    if (unswipedXs[i].Cell_.row <= lowestPossibleRow || unswipedXs[i].Cell_.row >= highestPossibleRow)
                    {
                        unswipedXs.RemoveAt(i);
                        i--;
                    }

                }
                else
                {
                    unswipedXs.RemoveAt(i);
                    i--;
                }
            }
        }

        for (int i = 0; i < newDestinations.Count; i++)
        {
            //the swipped spot and the lowest possible row aren't far
            //remove empty spots below
            if (newDestinations.Count > 0)
            {
                // With no blocking rows the bounds are -1 and numberOfRows, so no in-grid row is
                // removed.
                if (newDestinations[i] <= lowestPossibleRow || newDestinations[i] >= highestPossibleRow)
                {
                    newDestinations.RemoveAt(i);
                    i--;
                }
            }
        }

        int nonDropCell = 0;

        // Walks the pieces against the blocking rows in list order. A piece before the current
        // blocking row is counted. The first piece at or past it removes destinations under that
        // blocking row from the counted position onward, and then the next blocking row is used.
        for (int i = 0; i < unswipedXs.Count; i++)
        {
            int cellPos = unswipedXs[i].Cell.row;
            if (nonDropIndex < nonDropLocations.Count)
            {
                if (cellPos < nonDropLocations[nonDropIndex])
                {
                    nonDropCell++;
                }
                else
                {
                    //remove old rows


                    for (int j = nonDropCell; j < newDestinations.Count; j++)
                    {
                        if (newDestinations[j] < nonDropLocations[nonDropIndex])
                        {
                            newDestinations.RemoveAt(j);
                            j--;

                        }
                    }

                    nonDropIndex++;
                }

            }


        }
    }


    /// <summary>
    /// Walks this column's matched cells from the highest row to the lowest. It adds the first
    /// non-ice cell of each run of cells between ice cells. Example: rows 6, 5 plain, row 4 ice,
    /// row 3 plain gives rows 6 and 3. colSegments is not cleared here; the caller drains it.
    /// </summary>
    void FindCellThatsNotIce(int col, List<GridCell> actualCellCombo, ref List<GridCell> colSegments)
    {
        //the segment of the column that does not have ice or empty spaces and is the closest to the swiping location
        //this is needed to control where the seeds will be dropped

        List<GridCell> orderedCells = actualCellCombo.ToList();

        orderedCells = orderedCells.OrderBy(r => r.row).ToList();
        orderedCells.Reverse();

        bool found = true;
        for (int i = 0; i < orderedCells.Count; i++)
        {
            if (orderedCells[i].column == col)
            {
                //the next cell when founded will be the cell above the icecell we want
                //if the cell becomes not ice again it will add the new above cell we want
                if (found == true && XManager.IsIceBlock(orderedCells[i].gridState) == false)
                {
                    colSegments.Add(orderedCells[i]);
                    found = false;
                }
                else if (XManager.IsIceBlock(orderedCells[i].gridState) == true)
                {
                    found = true;
                }
            }
        }
    }

    /// <summary>
    /// For each plain cell in column col that can hold a free piece, this schedules the cell reset,
    /// the score popup and the piece removal at the current removeTime. Each removal then adds 0.09
    /// s, so removals in a column play one after another.
    /// </summary>
    void SwipedCellActions(ref List<GridCell> swipedCells, ref float removeTime, ref bool fromSwiping, int col, ref List<GridCell> _bubbleCells)
    {
        for (int i = 0; i < swipedCells.Count; i++)
        {
            if (swipedCells[i].column == col)
            {
                if (swipedCells[i]._X_ != null)
                {
                    //its a seed so remv it
                    if (XManager.IsNonTrappedSeedCell(swipedCells[i].gridState))
                    {

                        X x = swipedCells[i]._X_;



                        // Bubble cells keep their piece, so they are skipped even though they are
                        // flagged as swiped.
                        if (_bubbleCells.Contains(swipedCells[i]) == false)
                        {
                            swipedCells[i].BackgroundScript.Invoke("ResetFromSwipe", removeTime);


                            StartCoroutine(_Score.ShowScore(swipedCells[i].cellPosition, removeTime, fromSwiping, x.colourX));
                            swipedCells[i].TempReset();

                            StartCoroutine(x.RemoveTheX(true, removeTime, true, false, seedStatueColliders[x.colourX], spiritSeedCol[x.colourX], spiritSeedMat[x.colourX]));
                            removeTime += 0.16f - 0.07f;


                        }
                    }

                }
                else
                {
                    Debug.LogError("NULLL");
                }

            }
        }
    }


    /// <summary>
    /// Pops each bubble in column col at the current removeTime with a random rest time of up to
    /// 0.3 s. The swipe counter update waits for the whole pop. Example: removeTime 0 and rest 0.1
    /// give a scale time of 0.9 and a delay of 0 + 0.1 + 0.9 + 0.11 = 1.11 s. Each bubble then adds
    /// 0.18 s.
    /// </summary>
    void BubbleCellLogic(ref List<GridCell> _bubbleCells, ref float removeTime, int col, bool fromReward)
    {
        for (int i = 0; i < _bubbleCells.Count; i++)
        {
            if (_bubbleCells[i].column == col)
            {
                float bubbleRestTime = UnityEngine.Random.Range(0f, 0.3f);
                float bubbleScaleTime = 0.8f + bubbleRestTime;
                float bubbleSeedMoveTime = 0.11f;

                _bubbleCells[i].BackgroundScript.StartCoroutine(_bubbleCells[i].BackgroundScript.PopBubble(removeTime, _bubbleCells[i]._X_, bubbleTempParent,
                    bubbleRestTime, bubbleScaleTime, bubbleSeedMoveTime));
                _RMC.RemoveBubble();
                _bubbleCells[i]._X_.ResetAnim();

                if (fromReward == false)
                {
                    _RMC._SwipeCounter.UpdateValue(bubbleIncrease, false, removeTime + bubbleRestTime + bubbleScaleTime + bubbleSeedMoveTime, _Xman.roundRewarding);
                }


                removeTime += 0.18f;
            }
        }
    }

    /// <summary>
    /// Plays the ice pop for each ice cell in column col. State 4 is removed from the round's glass
    /// count and set to 0, while states 5 and 6 go down by one. The final reset to 0 means the
    /// bubble and removal timings of every column start again from zero, whether or not the column
    /// had ice.
    /// </summary>
    void IceBlockCellLogic(ref List<GridCell> _iceBlockCells, ref float removeTime, int col)
    {
        for (int i = 0; i < _iceBlockCells.Count; i++)
        {
            if (_iceBlockCells[i].column == col)
            {
                _iceBlockCells[i]._X_.ResetAnim();
                _iceBlockCells[i]._X_._xParticles.ActivateIcePS();
                StartCoroutine(_iceBlockCells[i].backgroundScript.PopIce(_iceBlockCells[i].gridState, removeTime));

                if (_iceBlockCells[i].gridState == 4)
                {
                    _RMC.RemoveGlass(_iceBlockCells[i].colourX);

                    _iceBlockCells[i].backgroundScript.SetGridState(0);
                    _iceBlockCells[i]._X_.IceBlockActivate(false);
                }
                else if (_iceBlockCells[i].gridState == 5 || _iceBlockCells[i].gridState == 6)
                {

                    _iceBlockCells[i].backgroundScript.SetGridState( _iceBlockCells[i].gridState - 1);
                    _iceBlockCells[i]._X_.IceBlockPop();


                }

                removeTime += 0.22f;
            }
        }
        removeTime = 0f;
    }

    /// <summary>
    /// Refills one column next to a cell that has opened again. below picks the neighbour at row -
    /// 1, otherwise the one at row + 1, and that neighbour bounds the drop. If the neighbour does
    /// not exist, nothing happens. It ends by starting a bypassing CheckSlides, because it is
    /// called from inside CheckSlides while checkingSlides is still set.
    /// </summary>
    internal void ManualReorderBelowOrAboveRotation(GridCell rotationCell, bool below = true)
    {
        //some cell was reopened
        //reoreder after rotated
        float removeTime = 0f;
        int col = rotationCell.column;

        GridCell limitCell = null;

        if (below == true)
        {
            limitCell = _Xman.FindCell(rotationCell.row - 1, col);
        }
        else
        {
            limitCell = _Xman.FindCell(rotationCell.row + 1, col);
        }


        //the below fall cannot happen
        if (limitCell == null)
        {
            return;
        }


        //find all cells
        List<GridCell> allCellsInColum = new List<GridCell>();

        GetAllCellsInColumns(ref allCellsInColum, col);

        //create the lists
        List<GridCell> unswipedCells = new List<GridCell>();


        List<GridCell> swipedCells = new List<GridCell>();
        swipedCells.Add(limitCell);
        

        List<X> unswipedXs = new List<X>();
        List<int> nonDropLocations = new List<int>();

        DefineAndOrderCells(ref allCellsInColum, col, ref unswipedCells, ref unswipedXs, ref swipedCells, ref nonDropLocations);

        List<int> newDestinations = new List<int>();

        SetNewDestinations(ref newDestinations, ref allCellsInColum, ref unswipedXs, col, ref nonDropLocations, ref swipedCells, ref swipedCells, limitCell);

        //re order seeds
        ReOrderSeeds(ref unswipedXs, ref newDestinations, ref removeTime, col);

        //also check for slides 
        StartCoroutine(CheckSlides(true));
    }

    /// <summary>
    /// Refills each listed column, using the first cell in cells from that column as the drop
    /// bound; First throws if cells has no cell for a listed column. A bypassing slide check starts
    /// for each column, and the first-cell scan runs once after all columns.
    /// </summary>
    internal void ManualReorderSeeds(List<int> columns, ref List<GridCell> cells)
    {
        float removeTime = 0f;

        List<GridCell> allCellsInColum = new List<GridCell>();
        List<GridCell> unswipedCells = new List<GridCell>();
        List<GridCell> swipedCells = new List<GridCell>();
        List<X> unswipedXs = new List<X>();
        List<int> nonDropLocations = new List<int>();
        List<int> newDestinations = new List<int>();

        for (int i = 0; i < columns.Count; i++)
        {
            //find the cells that the swipe has reached
            //find the column
            GridCell limitCell = cells.First(r => r.column == columns[i]);


            //and these partichulkar columns
            allCellsInColum.Clear();
            GetAllCellsInColumns(ref allCellsInColum, columns[i]);
            unswipedCells.Clear();
            swipedCells.Clear();
            unswipedXs.Clear();
            nonDropLocations.Clear();

            swipedCells.Add(limitCell);
            DefineAndOrderCells(ref allCellsInColum, columns[i], ref unswipedCells, ref unswipedXs, ref swipedCells, ref nonDropLocations);

            newDestinations.Clear();

            SetNewDestinations(ref newDestinations, ref allCellsInColum, ref unswipedXs, columns[i],  ref nonDropLocations, ref swipedCells, ref swipedCells, limitCell);

            ReOrderSeeds(ref unswipedXs, ref newDestinations, ref removeTime, columns[i]);

            
            StartCoroutine(CheckSlides(true));

        }

        _Xman.FindAllFirstCells();

    }

    /// <summary>
    /// Stops coroutines started on this component and clears both flags, so later waits on them do
    /// not hang. Coroutines started on other components, such as the bubble pops, keep running.
    /// </summary>
    internal void EndLevel()
    {
        StopAllCoroutines();
        checkingSlidesInProgress = false;
        checkingSlides = false;
    }
}

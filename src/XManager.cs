using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board. It lays out the cells (GridCells is row-major, cellNum = row * numberOfColums +
/// column, row 0 at the bottom), deals the level's seeds from its layout (_GridLevel), keeps the next
/// seed for the cannon, answers the lookups on the grid and hands a traced shape to GridRestructure.
/// Cell states (gridState) as GridRestructure reads them: 0 normal, 1 a bubble, 2 out of play, 4 to 6
/// ice of one to three layers, 8 and 9 the slides (GridCell.GridCellState). A thrown seed lands in
/// the lowest empty cell of its column that can be reached from above.
/// </summary>
public class XManager : MonoBehaviour
{
    public int numberOfRows = 5;
    public int numberOfColums = 7;

    /// <summary>
    /// Cell 0 sits at gridParent's position, the others cellSize apart.
    /// </summary>
    [SerializeField] private Transform gridParent;
    [SerializeField] private float cellSize = 0.7f;
    [SerializeField] private XBackground cellPrefab;
    [SerializeField] private X xPrefab;
    [SerializeField] private Transform xParent;
    [SerializeField] private Transform seedHand;
    [SerializeField] private float prepareTime = 0.5f;
    /// <summary>
    /// Levels dealt from a fixed layout rather than at random (the tutorial levels).
    /// </summary>
    [SerializeField] private List<GridLevel.Layout> layouts;

    [SerializeField] internal Game _Game_;
    [SerializeField] internal ShapeManager _ShapeManager_;
    [SerializeField] private GridRestructure _GridRestructure;
    [SerializeField] private RoundManager _RM;
    [SerializeField] private RoundManagerChecks _RMC;
    [SerializeField] private FlowerStarManager _FlowerStarManager;

    internal GridLevel _GridLevel;
    internal List<GridCell> GridCells = new List<GridCell>();
    internal List<GridCell> FirstCells = new List<GridCell>();
    internal List<GridCell> _slides = new List<GridCell>();
    internal List<int> _ColsActiveInSliding = new List<int>();
    private readonly List<X> pieces = new List<X>();

    internal X TheNextX;
    internal int levelID, worldID;
    internal int NumberOfShuffles, NumberOfSwipes;
    internal bool roundRewarding, Shuffling, _TortevoPreparingGrid;
    private bool hintsOn = true;

    /// <summary>
    /// The colour of the last shape found; the tutorial and Goal.CompleteOne read it.
    /// </summary>
    internal static int lastColour;
    /// <summary>
    /// Thrown seeds on their way to a cell above a slide.
    /// </summary>
    internal static int numberBelowSlides;

    internal static bool IsIceBlock(int gridState) { return gridState >= 4 && gridState <= 6; }
    /// <summary>
    /// A cell a seed can fall into and out of: normal or holding a bubble.
    /// </summary>
    internal static bool IsNonTrappedSeedCell(int gridState) { return gridState == 0 || gridState == 1; }
    internal static bool CannotPassThroughCell(int gridState) { return !IsNonTrappedSeedCell(gridState); }
    /// <summary>
    /// A cell of the playing field, one that holds or takes a seed (ice included).
    /// </summary>
    internal static bool IsSeedDropAvailable(int gridState) { return IsNonTrappedSeedCell(gridState) || IsIceBlock(gridState); }

    /// <summary>
    /// Takes the level: its ids, counters and layout. The cells are laid out the first time.
    /// </summary>
    internal void SetLevel(LevelStat level)
    {
        levelID = level.levelId;
        worldID = level.worldId;
        NumberOfShuffles = NumberOfSwipes = numberBelowSlides = 0;
        roundRewarding = Shuffling = false;
        _ColsActiveInSliding.Clear();
        _GridLevel = new GridLevel(level, numberOfRows, numberOfColums, _RM.AvailableColours,
            layouts.Find(l => l.world == level.worldId && l.level == level.levelId));
        if (GridCells.Count == 0)
            BuildGrid();
    }

    private void BuildGrid()
    {
        for (int row = 0; row < numberOfRows; row++)
        {
            Transform rowParent = new GameObject("Row" + row).transform;
            rowParent.SetParent(gridParent, false);
            for (int col = 0; col < numberOfColums; col++)
            {
                Vector3 pos = gridParent.position + new Vector3(col * cellSize, row * cellSize, 0);
                GridCell cell = new GridCell(pos, row, col, GridCells.Count, this);
                XBackground bg = Instantiate(cellPrefab, pos, Quaternion.identity, rowParent);
                bg.name = "Col" + col;
                cell.background = bg.transform;
                cell.backgroundScript = bg;
                bg.SetGridCell(cell);
                GridCells.Add(cell);
            }
        }
    }

    /// <summary>
    /// Clears the board and deals the layout: cell states first (so a bubble cell hands its bubble
    /// to the seed), then the seeds, then the next seed for the cannon. Input waits while the grid
    /// is prepared.
    /// </summary>
    internal IEnumerator PrepareGrid()
    {
        _TortevoPreparingGrid = true;
        ClearBoard();
        yield return new WaitWhile(() => pieces.Exists(x => x.beingRemoved));
        _slides.Clear();
        FirstCells.Clear();
        foreach (GridCell cell in GridCells)
        {
            // Clears a bubble left from the last level before the new state is set.
            cell.backgroundScript.SetBecaudeOFDist(false);
            cell.backgroundScript.SetGridState(_GridLevel.GetState(cell.cellNum));
            cell.backgroundScript.InteractionMode();
            if (cell.gridState == GridCell.GridCellState.MustFall || cell.gridState == GridCell.GridCellState.Falling)
                _slides.Add(cell);
        }
        foreach (GridCell cell in GridCells)
        {
            int colour = _GridLevel.GetColour(cell.cellNum);
            if (colour < 0)
                continue;
            X x = TakeX(colour, cell.cellPosition);
            x.Cell_ = cell;
            x.isPlaced = true;
            cell.AddX(x, colour);
            if (IsIceBlock(cell.gridState))
                x.IceBlockActivate(true);
        }
        FindAllFirstCells();
        FinishedWithX();
        yield return new WaitForSeconds(prepareTime);
        _TortevoPreparingGrid = false;
    }

    /// <summary>
    /// Sends every seed in play (the one waiting for the cannon too, and any whose removal was cut
    /// short) off with its outro, unless an ad screen was shown, and empties the cells.
    /// </summary>
    internal void ClearBoard(bool shownAdScreen = false)
    {
        foreach (X x in pieces)
            if (x.isActive)
                StartCoroutine(x.RemoveTheX(false, 0f, false, true, null, new Color(), null, shownAdScreen));
        foreach (GridCell cell in GridCells)
        {
            cell.TempReset();
            cell.isSegmented = false;
        }
        TheNextX = null;
    }

    /// <summary>
    /// A free seed of that colour at pos, shown (as its intro clip would) and in play. The pool grows
    /// when every seed is in use.
    /// </summary>
    private X TakeX(int colour, Vector3 pos)
    {
        X x = pieces.Find(p => !p.isActive && !p.beingRemoved);
        if (x == null)
        {
            x = Instantiate(xPrefab, xParent);
            x.name = "Seed";
            pieces.Add(x);
        }
        x.transform.position = pos;
        x.MStart();
        x.colourX = colour;
        x.isActive = true;
        x.SetCritterLayer(colour);
        x.cg.alpha = 1;
        x.SpawnToGrid();
        return x;
    }

    /// <summary>
    /// The cannon has thrown TheNextX: a new seed of one of the level's colours waits in the hand.
    /// </summary>
    internal void FinishedWithX()
    {
        TheNextX = TakeX(_RM.GetColour(Random.Range(0, _RM.AvailableColours.Length)), seedHand.position);
        _FlowerStarManager.ActivatedNewSeed(TheNextX);
    }

    internal GridCell FindCell(int row, int column)
    {
        if (row < 0 || row >= numberOfRows || column < 0 || column >= numberOfColums)
            return null;
        return GridCells[row * numberOfColums + column];
    }

    /// <summary>
    /// Where a seed thrown into the column lands: walking down from the top, the last empty cell
    /// before a seed or a cell it cannot pass. Null when the column is full or a slide is filling it.
    /// </summary>
    internal GridCell GetTopCell(int column)
    {
        if (_ColsActiveInSliding.Contains(column))
            return null;
        GridCell top = null;
        for (int row = numberOfRows - 1; row >= 0; row--)
        {
            GridCell cell = FindCell(row, column);
            if (cell.inUse || CannotPassThroughCell(cell.gridState))
                break;
            top = cell;
        }
        return top;
    }

    /// <summary>
    /// Up to count cells of the column that a throw can still fill, from its landing cell upward.
    /// </summary>
    internal List<GridCell> FindColCells(int count, int column)
    {
        List<GridCell> cells = new List<GridCell>();
        GridCell top = GetTopCell(column);
        for (int row = top == null ? numberOfRows : top.row; row < numberOfRows && cells.Count < count; row++)
            cells.Add(FindCell(row, column));
        return cells;
    }

    /// <summary>
    /// Row and column steps in ShapeManager.direction order: down, up, left, right, down_right,
    /// down_left, up_right, up_left.
    /// </summary>
    private static readonly int[,] steps = { { -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 }, { -1, 1 }, { -1, -1 }, { 1, 1 }, { 1, -1 } };

    /// <summary>
    /// The neighbour of currentCell in that direction, also put in cell; null past the edge.
    /// </summary>
    internal GridCell GetCellViaDirection(ref GridCell cell, ref GridCell currentCell, ShapeManager.direction direction)
    {
        cell = FindCell(currentCell.row + steps[(int)direction, 0], currentCell.column + steps[(int)direction, 1]);
        return cell;
    }

    /// <summary>
    /// FirstCells holds the landing cell of each column that has one; with hints on they are
    /// highlighted.
    /// </summary>
    internal void FindAllFirstCells()
    {
        foreach (GridCell cell in FirstCells)
            cell.backgroundScript.RemoveFromNextCell();
        FirstCells.Clear();
        for (int col = 0; col < numberOfColums; col++)
        {
            GridCell top = GetTopCell(col);
            if (top != null)
                FirstCells.Add(top);
        }
        SetHintToggle(hintsOn);
    }

    /// <summary>
    /// A cell was filled (GridCell.AddX fills it first): if it was its column's landing cell, the
    /// next one up takes its place.
    /// </summary>
    internal void RemoveCell(GridCell cell)
    {
        if (!FirstCells.Remove(cell))
            return;
        GridCell top = GetTopCell(cell.column);
        if (top == null)
            return;
        FirstCells.Add(top);
        if (hintsOn)
            top.backgroundScript.AddToNextCell();
    }

    internal void SetHintToggle(bool on)
    {
        hintsOn = on;
        foreach (GridCell cell in FirstCells)
        {
            if (on)
                cell.backgroundScript.AddToNextCell();
            else
                cell.backgroundScript.RemoveFromNextCell();
        }
    }

    /// <summary>
    /// Empty cells that a throw can reach take part; the others (under ice, say) show no interaction
    /// until a pop opens their column again.
    /// </summary>
    internal void CheckToHideNoInteractions()
    {
        foreach (GridCell cell in GridCells)
        {
            if (cell.inUse || !IsNonTrappedSeedCell(cell.gridState))
                continue;
            GridCell top = GetTopCell(cell.column);
            if (top != null && cell.row >= top.row)
                cell.backgroundScript.InteractionMode();
            else
                cell.backgroundScript.NoInteractionMode();
        }
    }

    /// <summary>
    /// After a bubble or ice pop: the places the player can fill are checked again.
    /// </summary>
    internal void CheckAnyPlayerLocations()
    {
        CheckToHideNoInteractions();
    }

    /// <summary>
    /// Clears a found shape through GridRestructure; a traced one counts as a swipe and a move for
    /// the star flowers once the board has settled.
    /// </summary>
    internal IEnumerator ShapeFound(List<GridCell> cellCombination, bool fromSwiping, bool fromReward)
    {
        GridCell first = cellCombination.Find(c => c._X_ != null);
        if (first != null)
            lastColour = first.colourX;
        if (fromSwiping)
            NumberOfSwipes++;
        yield return _GridRestructure.StartCoroutine(_GridRestructure.ShapeFound(cellCombination, fromSwiping, fromReward));
        if (fromSwiping)
            _FlowerStarManager.ShapeSwiped();
    }

    /// <summary>
    /// The won level's reward: each swipe left pops one seed of the board, chosen at random.
    /// </summary>
    internal IEnumerator DoRoundReward(int swipeCount)
    {
        roundRewarding = true;
        for (int i = 0; i < swipeCount; i++)
        {
            List<GridCell> seeds = GridCells.FindAll(c => c._X_ != null && !c.beenSwiped && IsNonTrappedSeedCell(c.gridState));
            if (seeds.Count == 0)
                break;
            GridCell cell = seeds[Random.Range(0, seeds.Count)];
            cell.backgroundScript.animator.SetBool("CellRewarding", true);
            _RMC._SwipeCounter.UpdateValue(-1, false, 0, true);
            yield return StartCoroutine(ShapeFound(new List<GridCell> { cell }, false, true));
        }
        yield return new WaitWhile(() => _RMC._SwipeCounter.waitingForSwipeCounter > 0);
        roundRewarding = false;
    }
}

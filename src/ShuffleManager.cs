using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the board playable. After the board settles it splits the seeds into segments of touching
/// seeds of one colour; when the target shape can be traced in no segment (by ShapeManager's rules)
/// and no column can take another seed, the free seeds are shuffled into new colours.
/// </summary>
public class ShuffleManager : MonoBehaviour
{
    [SerializeField] private XManager _XManager;
    [SerializeField] private RoundManager _RM;
    [SerializeField] private TortevoInGame _TortevoInGame;
    [SerializeField] private float shuffleTime = 0.5f;
    private static readonly ShapeManager.direction[] Sides = { ShapeManager.direction.up, ShapeManager.direction.down, ShapeManager.direction.left, ShapeManager.direction.right };

    internal void CheckSegmentedCells()
    {
        if (_XManager.Shuffling || !_XManager._Game_.RoundReady)
            return;
        int needed = _XManager._ShapeManager_.CurrentShape.lowestShapeNumSwipes + 1;
        bool playable = false;
        int segment = 0;
        foreach (GridCell cell in _XManager.GridCells)
            cell.segmentNumber = 0;
        foreach (GridCell cell in _XManager.GridCells)
        {
            if (cell.segmentNumber != 0 || !Swipeable(cell))
                continue;
            List<GridCell> cells = Segment(cell, ++segment);
            cells.ForEach(c => c.isSegmented = cells.Count >= needed);
            if (cells.Count >= needed && !playable)
                playable = cells.Exists(c => Traceable(new List<GridCell> { c }, new List<ShapeManager.direction>()));
        }
        for (int col = 0; col < _XManager.numberOfColums; col++)
            playable |= _XManager.GetTopCell(col) != null;
        if (!playable)
            StartCoroutine(Shuffle());
    }

    private bool Swipeable(GridCell cell)
    {
        return cell._X_ != null && !cell._X_.beingRemoved && XManager.IsSeedDropAvailable(cell.gridState);
    }

    /// <summary>
    /// The cells joined to start through same-coloured neighbours, each given the segment number.
    /// </summary>
    private List<GridCell> Segment(GridCell start, int number)
    {
        List<GridCell> cells = new List<GridCell> { start };
        start.segmentNumber = number;
        for (int i = 0; i < cells.Count; i++)
        {
            foreach (ShapeManager.direction dir in Sides)
            {
                GridCell next = null, from = cells[i];
                _XManager.GetCellViaDirection(ref next, ref from, dir);
                if (next != null && next.segmentNumber == 0 && Swipeable(next) && next.colourX == start.colourX)
                {
                    next.segmentNumber = number;
                    cells.Add(next);
                }
            }
        }
        return cells;
    }

    /// <summary>
    /// Whether a trace that goes on from these cells through their segment makes the target shape.
    /// ShapeManager's check marks a match as already made, so its mark is put back.
    /// </summary>
    private bool Traceable(List<GridCell> cells, List<ShapeManager.direction> dirs)
    {
        ShapeManager shapes = _XManager._ShapeManager_;
        bool marked = shapes.checkedShapeAndCorrect;
        bool found = dirs.Count > 0 && shapes.CheckingTheShape(dirs, cells);
        shapes.checkedShapeAndCorrect = marked;
        if (found || dirs.Count >= shapes.CurrentShape.highestShapeNumSwipes)
            return found;
        foreach (ShapeManager.direction dir in Sides)
        {
            GridCell next = null, from = cells[cells.Count - 1];
            _XManager.GetCellViaDirection(ref next, ref from, dir);
            if (next != null && next.segmentNumber == cells[0].segmentNumber && !cells.Contains(next)
                && Traceable(new List<GridCell>(cells) { next }, new List<ShapeManager.direction>(dirs) { dir }))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The free seeds shrink away, take new colours and grow back; input waits meanwhile.
    /// </summary>
    private IEnumerator Shuffle()
    {
        _XManager.Shuffling = true;
        _XManager.NumberOfShuffles++;
        _TortevoInGame.Shuffle();
        List<GridCell> cells = _XManager.GridCells.FindAll(c => c._X_ != null && XManager.IsNonTrappedSeedCell(c.gridState));
        cells.ForEach(c => c._X_.ShuffleMode(true));
        yield return new WaitForSeconds(shuffleTime);
        foreach (GridCell cell in cells)
        {
            if (cell._X_ == null)
                continue;
            int colour = _RM.GetColour(Random.Range(0, _RM.AvailableColours.Length));
            cell.colourX = cell._X_.colourX = colour;
            cell._X_.SetCritterLayer(colour);
            cell._X_.ShuffleMode(false);
        }
        yield return new WaitForSeconds(shuffleTime);
        _XManager.Shuffling = false;
        CheckSegmentedCells();
    }
}

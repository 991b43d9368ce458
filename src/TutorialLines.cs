using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds on the grid the next shape the tutorial asks for and draws its guide line through XLineTut,
/// with the hand tracing it, over and over until stopped.
/// </summary>
public class TutorialLines : MonoBehaviour
{
    /// <summary>
    /// The cells of the current target shape, from one end to the other, all holding seeds of one
    /// colour; empty when the grid has no such shape.
    /// </summary>
    public GridCell[] nextCells;
    [SerializeField] XLineTut _XLineTut;
    [SerializeField] XManager _XMan;
    [SerializeField] ShapeManager _ShapeManager;
    private Coroutine lineCoroutine;

    internal void MStart()
    {
        StopLineCoroutine();
        StopLines();
        nextCells = null;
    }

    /// <summary>
    /// With show, the line of the shape found is drawn at once.
    /// </summary>
    internal void SetNextShape(bool show)
    {
        nextCells = FindShape();
        if (show)
        {
            ShowLines();
        }
    }

    internal void ShowLines()
    {
        StopLineCoroutine();
        if (nextCells != null && nextCells.Length > 0)
        {
            lineCoroutine = StartCoroutine(DrawLines(nextCells));
        }
    }

    internal void StopLineCoroutine()
    {
        if (lineCoroutine != null)
        {
            StopCoroutine(lineCoroutine);
            lineCoroutine = null;
        }
    }

    internal void StopLines()
    {
        _XLineTut.ResetLine();
    }

    /// <summary>
    /// Each segment waits for the previous one to finish drawing; the whole line stays a second
    /// before it starts again.
    /// </summary>
    private IEnumerator DrawLines(GridCell[] cells)
    {
        while (true)
        {
            _XLineTut.ResetLine();
            _XLineTut.StartLine(Color.white, cells[0].cellPosition);
            _XLineTut._UITut.ShowHandSwipe();
            for (int i = 1; i < cells.Length; i++)
            {
                _XLineTut.canNextLine = false;
                _XLineTut.Add_Segment(cells[i].cellPosition);
                yield return new WaitUntil(() => _XLineTut.canNextLine);
            }

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// The first path, in cell order, that follows one of the current shape's combinations for its
    /// fewest swipes, which is how ShapeManager accepts it.
    /// </summary>
    private GridCell[] FindShape()
    {
        Shape shape = _ShapeManager.CurrentShape;
        foreach (GridCell start in _XMan.GridCells)
        {
            if (!HoldsSeed(start, -1))
            {
                continue;
            }

            for (int c = 0; c < shape.numberOfCombination; c++)
            {
                List<GridCell> path = new List<GridCell> { start };
                for (int s = 0; s < shape.lowestShapeNumSwipes && path != null; s++)
                {
                    GridCell next = _ShapeManager._ShapeSwipe_.GetNeighboursByDir(path[path.Count - 1], shape.swipeCombination[c, s]);
                    if (next != null && HoldsSeed(next, start._X_.colourX) && !path.Contains(next)) path.Add(next);
                    else path = null;
                }

                if (path != null)
                {
                    return path.ToArray();
                }
            }
        }

        return new GridCell[0];
    }

    /// <summary>
    /// A colour of -1 takes a seed of any colour.
    /// </summary>
    private bool HoldsSeed(GridCell cell, int colour)
    {
        return cell.inUse && cell._X_ != null && !cell._X_.isBelowSlide && (colour < 0 || cell._X_.colourX == colour);
    }
}

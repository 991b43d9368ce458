using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The layout of the level being played, drawn from its data when the level starts: the bottom rows
/// start filled with seeds of the level's colours (the top emptyRows rows are left for throws), the
/// level's bubbles sit on seeds in cells of state 1, each piece of glass holds a seed of its colour
/// in a cell of state 4, and the shape queue opens with ten of the level's shapes. A level with a
/// Layout starts with its cell states (out of play, thick ice, turning tiles) and, where it gives
/// them, its seeds and shapes instead (the tutorial levels give all three).
/// </summary>
public class GridLevel
{
    /// <summary>
    /// The seeds of a level's start row by row from the bottom, one colour digit per column ('.' and
    /// rows left out are empty), its cell states the same way (one state digit per column, rows left
    /// out are 0), and the ids of its first shapes (digits in ShapeManager._ShapeNames order),
    /// repeated to ten.
    /// </summary>
    [Serializable]
    public class Layout { public int world, level; public string[] rows, states; public string shapes; }

    const int emptyRows = 2;
    const int bubbleState = 1, iceState = 4;

    readonly int[] cellStates;
    readonly int[] cellColours;
    readonly List<int> shapes = new List<int>();
    readonly string fixedShapes;

    /// <summary>
    /// colours are the colour numbers the level throws (RoundManager.AvailableColours).
    /// </summary>
    internal GridLevel(LevelStat level, int rows, int columns, int[] colours, Layout layout)
    {
        LevelStatManager.RoundStats round = level.rounds[0];
        int filled = Mathf.Clamp(rows - emptyRows, 0, rows) * columns;
        cellStates = new int[rows * columns];
        cellColours = new int[rows * columns];
        var freeCells = new List<int>();
        for (int i = 0; i < cellColours.Length; i++)
        {
            if (layout?.states != null && i / columns < layout.states.Length)
                cellStates[i] = layout.states[i / columns][i % columns] - '0';
            if (layout?.rows == null)
                cellColours[i] = i < filled && XManager.IsSeedDropAvailable(cellStates[i]) ? colours[Random.Range(0, colours.Length)] : -1;
            else
                cellColours[i] = i / columns < layout.rows.Length && char.IsDigit(layout.rows[i / columns][i % columns])
                    ? layout.rows[i / columns][i % columns] - '0' : -1;
            if (cellColours[i] >= 0 && cellStates[i] == 0) freeCells.Add(i);
        }

        int[] glass = ((LevelStatManager.GlassFeature)round).numberOfGlassPerColours;
        for (int col = 0; glass != null && col < glass.Length; col++)
            for (int n = 0; n < glass[col] && freeCells.Count > 0; n++)
                cellColours[Place(freeCells, iceState)] = col;
        for (int n = ((LevelStatManager.BubbleFeature)round).numberOfBubblesToPop; n > 0 && freeCells.Count > 0; n--)
            Place(freeCells, bubbleState);

        for (int i = 0; i < ShapeManager._ShapeNames.Length; i++)
            if (level.hasShape(ShapeManager._ShapeNames[i])) shapes.Add(i);
        fixedShapes = layout?.shapes;
    }

    /// <summary>
    /// Gives a random free filled cell the state and returns it.
    /// </summary>
    int Place(List<int> freeCells, int state)
    {
        int i = Random.Range(0, freeCells.Count), cell = freeCells[i];
        freeCells.RemoveAt(i);
        cellStates[cell] = state;
        return cell;
    }

    internal int GetState(int cellNum) { return cellStates[cellNum]; }

    /// <summary>
    /// The colour of the seed the cell starts with, or -1 when it starts empty.
    /// </summary>
    internal int GetColour(int cellNum) { return cellColours[cellNum]; }

    /// <summary>
    /// Ten shapes: the layout's, else drawn from the level's shapes (every shape when the level leaves
    /// them all out).
    /// </summary>
    internal void LoadStartingShapes(out int[] start)
    {
        start = new int[10];
        for (int i = 0; i < start.Length; i++)
            start[i] = !string.IsNullOrEmpty(fixedShapes) ? fixedShapes[i % fixedShapes.Length] - '0' : shapes.Count > 0 ? shapes[Random.Range(0, shapes.Count)] : Random.Range(0, ShapeManager._ShapeNames.Length);
    }
}

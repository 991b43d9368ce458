using System;
using UnityEngine;

/// <summary>
/// Serializable so grid cells appear and persist in the Unity inspector.
/// </summary>
[Serializable]
public class GridCell
{
    private XManager XManagerScript; //Changed from public to private 6/7/18

    public int cellNum;             //This is the number used in identifying the cell

    public Vector3 cellPosition;    //The world position of the cell - result is offset. No longer used

    public int column;              //Column of the grid cell ( starts at 0 mostly but not neccessarily)
    public int row;                 // Row of the grid cell ( starts at 0 mostly but not neccessarily)

    public int colourX;             //This is the colour the X grid is using

    public bool inUse = false;

    public bool beenSwiped = false;

    public  X _X_;                  // This is the actual Grid
    internal int id = -1;

    public int segmentNumber;

    public Transform background;                // This is the cells  BG 
    public XBackground backgroundScript; // This is the cells BG script that controls mainly the recolor

    public XBackground BackgroundScript
    {
        get
        {
            return backgroundScript;
        }
    }

    /// <summary>
    /// The code reads no other states than these three.
    /// </summary>
    internal int gridState = 0;// 0 - normal, 1 - locked, 2 - special

    /// <summary>
    /// The slide states (GridRestructure slides the seed above 8 one column left, above 9 right).
    /// </summary>
    internal static class GridCellState { internal const int MustFall = 8, Falling = 9; }

    public bool isSegmented;

    public GridCell(Vector3 pos, int ro, int colum,int cn, XManager xman)
    {
        XManagerScript = xman;

        cellPosition = pos;
        column = colum;
        row = ro;
        cellNum = cn;

        isSegmented = false;
        segmentNumber = 0;
    }

    //This is called when a grid cell is in the grid pool is enabled and assigned to a cell
    public void AddX(X theX,int col, bool wait =true)
    {
        inUse = true;
        _X_ = theX;
        colourX = col;
        // Fill the cell before removing it from the manager's free list, so the manager sees it in
        // use.
        XManagerScript.RemoveCell(this);
        BackgroundScript.AddXTasks();
        
        // When wait is false the background recolour is skipped, leaving it for a later call.
        if (wait)
        {
            backgroundScript.ChangeColour();
        }
    }
    /// <summary>
    /// Used after a swap to change necesary data
    /// </summary>
    /// <param name="theX"></param>
    /// <param name="col"></param>
    public void SwappedX(X theX, int col)
    {
        // Unlike AddX this does not call RemoveCell, since a swapped cell was already taken.
        beenSwiped = false;
        inUse = true;
        _X_ = theX;
        colourX = col;
        BackgroundScript.AddXTasks();
        backgroundScript.ChangeColour();
    }

    /// <summary>
    /// Temporary reset is used when a grid is in use for X fall animation pick up.
    /// </summary>
    public void TempReset()
    {
        // Leaves colourX as it was; only the occupancy is cleared until the falling piece lands.
        beenSwiped = false;
        inUse = false;
        _X_=null;
        backgroundScript.ChangeColour();
    }
     
}//End of class

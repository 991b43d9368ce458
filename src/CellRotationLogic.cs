/*
 * Stores the grid cell given to MStart; GetColumn and GetRow read it, so MStart must run first.
 */
using UnityEngine;

public class CellRotationLogic : MonoBehaviour
{
    public Transform[] spinParents;
    public Animator _Anim;

    internal GridCell gridCell { get; private set; }

    internal int GetColumn { get { return gridCell.column; } }
    internal int GetRow { get { return gridCell.row; } }

    internal void MStart(GridCell _cell)
    {
        gridCell = _cell;
        
    }
}

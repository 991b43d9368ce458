using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tutorial guide line (XLineTut): the points of the line, the number of segments added,
/// and the drawn line (a StarLine), shown or hidden each frame.
/// </summary>
public abstract class XLineBase : MonoBehaviour
{
    public GamePlay.Shape_Interaction.StarLine line;
    protected List<Vector3> targets = new List<Vector3>();
    protected int segmentCount;

    /// <summary>
    /// Shows or hides the line's object as line.ShowLine says.
    /// </summary>
    protected void LineUpdate()
    {
        GameObject drawn = line.lineRenderer.gameObject;
        if (drawn.activeSelf != line.ShowLine)
        {
            drawn.SetActive(line.ShowLine);
        }
    }

    /// <summary>
    /// Forgets the points; the line hides at the next LineUpdate.
    /// </summary>
    internal virtual void ResetLine()
    {
        targets.Clear();
        segmentCount = 0;
        line.ShowLine = false;
    }
}

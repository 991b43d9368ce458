using UnityEngine;

/// <summary>
/// Colours the swipe line that XLine draws: one material per seed colour, in colour order.
/// </summary>
public class LineColours : MonoBehaviour
{
    public LineRenderer _Line;
    [SerializeField] private Material[] colourMaterials;

    /// <summary>
    /// The line has two points, the last segment and the finger, and stays hidden until a swipe
    /// starts it.
    /// </summary>
    internal void MStart()
    {
        _Line.positionCount = 2;
        _Line.gameObject.SetActive(false);
    }

    internal void ChangeCol(int col)
    {
        _Line.material = colourMaterials[col];
    }
}

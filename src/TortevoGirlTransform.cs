/*
 * Holds a scaling flag that starts true, which ScaleStart sets and ScaleComplete clears.
 */
using UnityEngine;

public class TortevoGirlTransform : MonoBehaviour
{
    public bool scaling = true;
    public void ScaleComplete()
    {
        scaling = false;
    }

    public void ScaleStart()
    {
        scaling = true;
    }
}

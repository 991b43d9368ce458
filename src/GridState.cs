/*
 * Holds a reference to an Image component set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridState : MonoBehaviour
{
    public Image _sprite;
}

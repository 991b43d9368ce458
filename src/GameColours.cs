using UnityEngine;

/// <summary>
/// The game's palette, set in the scene. The last one to wake is the shared instance.
/// </summary>
public class GameColours : MonoBehaviour
{
    internal static GameColours _GameColours;

    /// <summary>
    /// The ring of a level button whose level has all three flowers.
    /// </summary>
    public Color levelRingColour = Color.white;

    void Awake()
    {
        _GameColours = this;
    }
}

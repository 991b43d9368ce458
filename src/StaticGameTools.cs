// Static helpers the game's scripts share: which input devices are present, and an in-place shuffle.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public static class StaticGameTools
{
    /// <summary>A gamepad is connected.</summary>
    public static bool HasGamepad => Gamepad.current != null;

    /// <summary>A keyboard is connected: always on a desktop, so the cursor cell shows until the mouse is used.</summary>
    public static bool HasKeyboard => Keyboard.current != null;

    /// <summary>Shuffles the list in place (Fisher-Yates), drawing from UnityEngine.Random so a run repeats.</summary>
    public static void Shuffle<T>(IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }
}

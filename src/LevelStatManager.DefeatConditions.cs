/*
 * Exposes a round's swipe count, which RoundStats backs with a serialized field.
 */
using UnityEngine;
public partial class LevelStatManager
{
    public interface DefeatConditions
    {
        int swipeCount { get; }
    }
}

/*
 * Declares four read-only colour target values, which RoundStats backs with serialized fields.
 */
using UnityEngine;
public partial class LevelStatManager
{
    public interface WinConditions
    {
        int colourTarget1 { get; }

        int colourTarget4 { get; }

        int colourTarget3 { get; }

        int colourTarget2 { get; }
    }
}

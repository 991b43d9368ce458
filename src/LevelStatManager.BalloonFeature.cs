/*
 * Declares a read-only flag telling whether a round has balloons.
 */
using UnityEngine;
public partial class LevelStatManager
{
    public interface BalloonFeature
    {
        bool hasBalloons { get; }
    }
}

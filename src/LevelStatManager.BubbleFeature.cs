/*
 * Exposes whether a round has bubbles and how many must be popped.
 */
using UnityEngine;
public partial class LevelStatManager
{
    public interface BubbleFeature
    {
        bool hasBubbles { get; }

        int numberOfBubblesToPop { get; }
    }

}

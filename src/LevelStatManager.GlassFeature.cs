/*
 * Exposes a round's glass total, its per-colour glass counts and a per-colour ice lookup.
 */
using UnityEngine;
public partial class LevelStatManager
{
    public interface GlassFeature
    {
        bool hasGlass { get; }

        int numberOfGlass { get; }

        int[] numberOfGlassPerColours { get; }

        bool GetIsInIce(int v);
    }

}

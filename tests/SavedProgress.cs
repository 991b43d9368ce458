// Writes a player's progress through the game's own save path (LevelStat's and LevelStatManager's
// save methods) into a data folder, as if those levels had been played.
using System;
using System.Collections.Generic;
using System.Reflection;
using SavingSystem;
using UnityEngine;

public static class SavedProgress
{
    /// <summary>Held while a test uses the engine stand-in in its own process (its state is static).</summary>
    public static readonly object Gate = new object();
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    /// <summary>Saves a level achieved with the given stars (its unlocked flag set too).</summary>
    public static void Achieved(string dataDir, int world, int level, params int[] stars)
    {
        Save(dataDir, () =>
        {
            LevelStat stat = Level(world, level);
            stat.LevelUnlocked();
            stat.LevelAcheived(new List<int>(stars));
            ((SavingScript)stat).ISaveMethod();
        });
    }

    /// <summary>Saves a level unlocked and not yet achieved.</summary>
    public static void Unlocked(string dataDir, int world, int level)
    {
        Save(dataDir, () =>
        {
            LevelStat stat = Level(world, level);
            stat.LevelUnlocked();
            ((SavingScript)stat).ISaveMethod();
        });
    }

    static LevelStat Level(int world, int level)
    {
        var go = new GameObject("Level");
        go.SetActive(false);
        LevelStat stat = go.AddComponent<LevelStat>();
        typeof(LevelStat).GetField("worldID", Private).SetValue(stat, world);
        typeof(LevelStat).GetField("levelID", Private).SetValue(stat, level);
        return stat;
    }

    static void Save(string dataDir, Action save)
    {
        lock (Gate)
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            save();
        }
    }
}

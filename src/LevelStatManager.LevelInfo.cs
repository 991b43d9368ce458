/*
 * Read-only view of a level: its identifiers and world, whether it is achieved or unlocked, which
 * colours it uses, excluded shapes, star values and difficulty. LevelStatManager reads levels by
 * casting each LevelStat to this interface.
 */
using System.Collections.Generic;
using UnityEngine;
public partial class LevelStatManager
{
    public interface LevelInfo
    {
        int levelId { get; }

        int actualLvlID { get; }

        int worldId { get; }

        bool levelAcheived { get; }
        bool levelUnlocked { get; }


        bool hasColOne { get; }
        bool hasColTwo { get; }

        bool hasColThree { get; }

        bool hasColFour { get; }

        string[] shapesNOTToInclude { get; }

        List<int> starValue { get; }


        LevelStat.difficulty Difficulty { get; }
    }

}

using System;
using UnityEngine;
namespace SavingSystem
{

    /// <summary>
    /// Snapshot of one level's saved flags and star values, returned by IGetAttributes and read back
    /// by ISetAttributes.
    /// </summary>
    [Serializable]
    public struct LevelSaveData
    {
        [SerializeField] public bool _levelAcheived;
        [SerializeField] public bool _levelUnlocked;
        [SerializeField] public int star0Val;
        [SerializeField] public int star1Val;
        [SerializeField] public int star2Val;
    }
}

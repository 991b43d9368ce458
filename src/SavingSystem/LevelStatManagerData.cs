/*
 * Serializable pair of flags that LevelStatManager packs and unpacks as its save attributes.
 */
using System;
using UnityEngine;
namespace SavingSystem
{

    [Serializable]
    public struct LevelStatManagerData
    {
        [SerializeField] public bool _worldUnlocked;
        [SerializeField] public bool _allLevelsComplete;
    }
}

/*
 * Enumerates level states, from locked through unlocked to achieved, including recent transitions.
 */
using UnityEngine;
public partial class LevelStatManager
{
    public enum LevelState
    {
        Locked,
        Unlocked,
        Acheived,
        JustAcheived,
        RecentUnlocked
    }
}

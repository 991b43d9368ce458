/*
 * Holds an inspector auto-win flag and a round manager reference.
 */
using UnityEngine;

public class DevTools : MonoBehaviour {
    [SerializeField] private bool AutoWinLevel;
    [SerializeField] private RoundManager _RoundManager;
}

/*
 * Holds one animator and a list of per-level dreams. Each lookup casts the int level to
 * DreamLevelNumber and scans the list in order.
 */
using System.Collections.Generic;
using ES3Internal;
using UnityEngine;

public class TheDream : MonoBehaviour
{
    [SerializeField] private Animator _Anim;
    /// <summary>
    /// Initialised so an empty list is scanned without a null check.
    /// </summary>
    [SerializeField] private List<LevelDream> _LevelDreams = new List<LevelDream>();

    internal Animator _Anim_ {
        get { return _Anim; }
    }

    internal bool DoesHaveDream(int levelNum) {
        for (int i = 0; i < _LevelDreams.Count; i++) {
            if (_LevelDreams[i].levelNumber == (DreamLevelNumber) levelNum) {
                return true;
            }
        }

        return false;
    }

    internal LevelDream GetDream(int levelNum) {
        for (int i = 0; i < _LevelDreams.Count; i++) {
            // If two entries share a level, the first one wins; no match returns null.
            if (_LevelDreams[i].levelNumber == (DreamLevelNumber) levelNum) {
                return _LevelDreams[i];
            }
        }

        return null;
    }
}

[System.Serializable]
public class LevelDream {
    public DreamLevelNumber levelNumber;
    public DreamNumber dreamNumber;
    public Sprite dreamButtonIcon;
    public float dreamTime;
    /// <summary>
    /// Range limits the inspector slider to 0 through 360.
    /// </summary>
    [Range(0,360)]public float angle;
    public bool playAtStart;
}

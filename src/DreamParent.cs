/*
 * Plays a per-level dream inside a bubble. Each world index maps to a TheDream in the dreams
 * array, and that TheDream looks up the level's LevelDream. Show_Dream shows the bubble, moves the
 * world's dream under the visible parent, sets its animator from the dream number and waits the
 * dream's time. It then moves the dream back under the hidden parent and hides the bubble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DreamParent : MonoBehaviour {
    [SerializeField] private Transform dreamShowParent;
    [SerializeField] private Transform dreamHiddentParent;
    [SerializeField] private Animator dreamBubbleAnim;
    [SerializeField] private TheDream[] dreams;
    [SerializeField] private AudioSource aSource;
    public float defaultDreamTime;

    /// <summary>
    /// worldNum must be a valid index into dreams.
    /// </summary>
    internal bool HasDreamOnLevel(int worldNum, int level) {
        if (dreams[worldNum].DoesHaveDream(level)) {
            return true;
        }

        return false;
    }

    internal bool GetShouldPlayDream(int worldNum, int level, bool playAtStart) {
        if (dreams[worldNum].DoesHaveDream(level)) {
            // For example, a dream with playAtStart true gives true only when asked with
            // playAtStart true, and false when asked with false.
            if (dreams[worldNum].GetDream(level).playAtStart == playAtStart) {
                return true;
            }
        }

        return false;
    }

    void Test() {
        ShowDream(0, 0);
    }

    void ShowDream(int worldNum, int levelNum) {
        StartCoroutine(Show_Dream(worldNum, levelNum));
    }

    /// <summary>
    /// Passing a dream skips the lookup. Otherwise levelNum picks the dream, and that level must
    /// have one because dreamNumber and dreamTime are read from it below.
    /// </summary>
    internal IEnumerator Show_Dream(int worldNum, int levelNum = -1, LevelDream dream = null) {
        dreamBubbleAnim.SetTrigger("show");
        PlaySoundChild.PlayStaticSFXClip(57);
        if(dream == null)
            dream = dreams[worldNum].GetDream(levelNum);

        if (GameGUI.SfxToggleOn) {
            aSource.Play();
        }

        // The short wait lets the bubble's show trigger start before the dream is moved into view.
        yield return new WaitForSeconds(0.2f);

        dreams[worldNum].transform.SetParent(dreamShowParent);
        float visibleTime = defaultDreamTime;

        dreams[worldNum]._Anim_.SetInteger("dream", (int) dream.dreamNumber);
        dreams[worldNum]._Anim_.SetTrigger("ShowDream");
        visibleTime = dream.dreamTime;
        yield return new WaitForSeconds(visibleTime);

        dreams[worldNum].transform.SetParent(dreamHiddentParent);

        yield return new WaitForSeconds(0.25f);
        aSource.Stop();
        PlaySoundChild.PlayStaticSFXClip(58, true);
        dreamBubbleAnim.SetTrigger("hide");

        yield return null;
    }
}

/*
 * Runs the closing narrative. At Start it schedules a return to the game scene and a volume change
 * at delays set in the inspector. The animation starts once localisation is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NarrativeEndTimer : MonoBehaviour
{
    public float lengthOfSequence;
    public float volumeChange;
    public Animator anim;
    void Start() {
        // Both delays count from Start, whatever the time the animation actually begins.
        Invoke(nameof(LoadGameScene), lengthOfSequence);
        Invoke(nameof(VolumeChange), volumeChange);
        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation() {
        while (!LocalisationManager.GetIsReady())
        {
            yield return null;
        }

        anim.SetTrigger("begin");
    }

    void LoadGameScene() {
        GameLoad.LoadAScene("GameScene", GameLoad.LoadSceneType.mainFromEnd);
    }

    void VolumeChange() {
        GameLoad.VolumeChange();
    }
}

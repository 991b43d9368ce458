/*
 * Plays in-game sound effects: pops that step through by path length, splats in rotation, a tap
 * sound, and occasional random voice lines. Every method first checks both the GameGUI SFX toggle
 * and GameManager.PlaySoundEffects.
 */
using UnityEngine;

public class SoundBehaviours : MonoBehaviour
{
    [SerializeField]
    public PlaySoundChild playSoundChild;

    [SerializeField]
    public PlaySoundChild playVoiceSoundChild;

    public AudioClip splat;

    public AudioClip[] pops = new AudioClip[5];
    public AudioClip[] splats = new AudioClip[4];
    private int currentSplat = 0;
    private AudioSource ASVoice;
    public AudioClip[] voices;

    public AudioSource splatSource;

    public void PlayPop(int popNum)
    {
        if (!GameGUI.SfxToggleOn)
            return;
        if (GameManager.PlaySoundEffects == true)
        {
            // Example: a popNum of 7 is clamped to 4, the last of the five pop clips.
            popNum = Mathf.Clamp(popNum, 0, 4);
            splatSource.PlayOneShot(pops[popNum], 1f);
        }
    }

    public void PlayOneSplat()
    {
        if (!GameGUI.SfxToggleOn)
            return;
        if (GameManager.PlaySoundEffects == true)
        {
            splatSource.PlayOneShot(splat, 1f);
        }
    }

    public void PlaySplat()
    {
        if (!GameGUI.SfxToggleOn)
            return;
        if (GameManager.PlaySoundEffects == true)
        {
            splatSource.PlayOneShot(splats[currentSplat], 1f);
            currentSplat++;
            // Steps through the four splat clips, wrapping from index 3 back to 0.
            if (currentSplat >= 4)
            {
                currentSplat = 0;
            }
        }
    }

    public void PlayTapSFX()
    {
        if (!GameGUI.SfxToggleOn)
            return;
        if (GameManager.PlaySoundEffects == true)
        {
            // PlayClip restores the component's own ClipID after playing clip 51.
            playSoundChild.PlayClip(51);
        }
    }

    public void PlayVoice()
    {
        if (!GameGUI.SfxToggleOn)
            return;
        if (GameManager.PlaySoundEffects == true)
        {
            // Random.Range with int arguments excludes the upper bound, so a voice plays on 32 of
            // 100 values.
            if (Random.Range(0, 100) < 32)
            {
                int voiceIndex = Random.Range(0, voices.Length);
                playVoiceSoundChild.PlayCustomSoundClip(voices[voiceIndex], PlaySoundChild._Type.CustomSFX, false);
            }
        }
    }

    public static int MusicVal;
}

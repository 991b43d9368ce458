/*
 * Plays one looping tone through two ear AudioSources that always share one volume, fading it with
 * LeanTween tweens tied to this GameObject. BeginGame fades from 0 to the GameGUI slider value
 * over 2 seconds, EndGame fades back to 0 and then stops both sources, and SetVolume sets the
 * level at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BinuralBeatsManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource rightEar;
    [SerializeField]
    private AudioSource leftEar;

    [SerializeField]
    private GameGUI gameGUI;
    private Slider binuralSlider { get {
            return gameGUI.binuralSlider;
        } }

    private void Start()
    {
        rightEar.volume = 0;
        leftEar.volume = 0;
    }

    public void SetVolume(float vol)
    {
        // Cancelling first stops a running fade from overwriting the volume set here on its next
        // update.
        LeanTween.cancel(gameObject);
        rightEar.volume = vol;
        leftEar.volume = vol;
    }

    internal void BeginGame()
    {
        rightEar.volume = 0f;
        leftEar.volume = 0f;
        LeanTween.cancel(gameObject);
        // Each tween update writes the same value to both ears, so they stay equal throughout the
        // fade.
        LeanTween.value(gameObject, 0f, binuralSlider.value, 2f).setOnUpdate(UpdateVolume);

        rightEar.Play();
        leftEar.Play();
    }

    internal void EndGame()
    {
        LeanTween.cancel(gameObject);
        // Starting from the right ear alone is enough because every path writes both ears the same
        // value.
        LeanTween.value(gameObject, rightEar.volume, 0f, 2f).setOnUpdate(UpdateVolume).setOnComplete(StopSounds);
    }

    private void StopSounds()
    {
        rightEar.Stop();
        leftEar.Stop();
        rightEar.volume = 0;
        leftEar.volume = 0;
    }

    private void UpdateVolume(float vol)
    {
        rightEar.volume = vol;
        leftEar.volume = vol;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slowly spins the background and cross-fades through the mood images every 20 seconds.
/// </summary>
public class DynamicBackground : MonoBehaviour
{
    /// <summary>
    /// A list of all mood RectTransforms
    /// </summary>
    public List<RectTransform> moodRects;

    /// <summary>
    /// The amount the game will be rotated per second in degrees. This implementation is independent of the time the scene has been active. It will never stop rotating.
    /// </summary>
    private float degreesPerSecond = 8.0f;

    /// <summary>
    /// Set the background to the first sprint index, clear all of the other sprites and begin a repeat invoke.
    /// </summary>
    private void Start()
    {
        SortBGs();
        // The method is called by its string name, so renaming ChangeBackground breaks this
        // silently.
        this.InvokeRepeating("ChangeBackground", 20f, 20f);
    }

    /// <summary>
    /// Clear all of the sprites from the image except the last.
    /// </summary>
    private void SortBGs()
    {
        // Every image except the last is made invisible, and the last one becomes the starting
        // image.
        for (int i = 0; i < moodRects.Count - 1; i++)
        {
            LeanTween.alpha(moodRects[i], 0f, 0.01f);
        }
    }

    private void Update()
    {
        transform.Rotate(0f, 0f, degreesPerSecond * Time.deltaTime);
    }

    /// <summary>
    /// Change the background by fading out the existing background, fading it in and swithcing to the next blank background.
    /// </summary>
    private void ChangeBackground()
    {
       // Rotates the list and draws the front image on top while it fades in over 15 seconds.
       var first = moodRects[0];
        moodRects.RemoveAt(0);
        moodRects.Add(first);
        first.SetAsLastSibling();

        LeanTween.alpha(first, 1f, 15f)
            .setOnComplete(AlphaComplete);

    }

    private void AlphaComplete()
    {
        // Hides the image shown before the fade, now second to last in the list, which assumes at
        // least two moods.
        LeanTween.alpha(moodRects[moodRects.Count - 2], 0f, 0.01f);
    }

}

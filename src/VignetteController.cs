/*
 * Fades the vignette from 0 to maxVig over 3 seconds with an ease-out curve at start. The static
 * RemoveVig fades it from its current intensity to 0 over 1.8 seconds, acting on whichever
 * instance ran Awake last.
 */
using UnityEngine;

public class VignetteController : MonoBehaviour {

    private static VignetteController instance;

    UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration vignette;

    public float maxVig;
    void Awake ()
    {
        instance = this;
        vignette = GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();

    }
	
    private void Start()
    {
        LeanTween.value(this.gameObject, 0, maxVig, 3).setEase(LeanTweenType.easeOutCubic).setOnUpdate(UpdateVig);
    }
    private void UpdateVig(float intensity)
    {
        vignette.intensity = intensity;
    }

    public static void RemoveVig()
    {
        LeanTween.value(instance.gameObject, instance.vignette.intensity, 0, 1.8f).setOnUpdate(instance.UpdateVig);
    }
}

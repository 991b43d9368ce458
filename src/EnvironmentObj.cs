/*
 * Makes a scene prop tappable: a pointer press plays a random clip through the parent's
 * PlaySoundChild and fires the tap trigger. A static flag shared by every instance records the
 * first tap on any prop.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class EnvironmentObj : EventTrigger
{
    private Animator Animator;
    private PlaySoundChild _parentSoundChild;
    private static bool EnvironmentObjTapped = false;
    private int _randomClipID;
    // Use this for initialization
    void Start()
    {
        Animator = gameObject.GetComponent<Animator>();
        _parentSoundChild = transform.parent.GetComponent<PlaySoundChild>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        OBJClicked();
    }

    internal void OBJClicked()
    {
        PlayEnvSFX();
        Animator.SetTrigger("tap");
        if (!EnvironmentObjTapped)
        {
            SetAchievement();
        }
    }

    void SetAchievement()
    {
        EnvironmentObjTapped = true;
    }

    public void PlayEnvSFX()
    {
        // Integer Range excludes the maximum, so the id is 20, 21 or 22.
        _randomClipID = UnityEngine.Random.Range(20, 23);
        _parentSoundChild.PlayClip(_randomClipID);
    }
    //Clips assigned in the editor
    public void PlayTapSound(int _SfxID)
    {
        _parentSoundChild.PlayClip(_SfxID);
    }
}

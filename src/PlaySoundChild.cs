/*
 * Sends sound requests to SoundController.Instance, routed by SoundType to music, SFX, custom-clip
 * or ambience calls. Playback starts either from the event picked in Trigger (Start, OnEnable,
 * pointer or mouse events) or from other scripts calling the public play and stop methods. Before
 * dispatch, the GameGUI SFX and music toggles can block a request unless it is forced. Methods
 * that take an ID swap it into ClipID for one call and then put the old value back. IsWorking is
 * true while a call is dispatched, and SingleUse turns the component off after a dispatch.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class PlaySoundChild : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public enum _Trigger
    {
        None,
        MouseDown,
        MouseUp,
        MouseOver,
        OnEnable,
        Created
    }

    public enum _Type
    {
        SFX,
        Music,
        Ambience,
        CustomSFX,
        CustomMusic
    }

    public _Trigger Trigger;
    public _Type SoundType;

    public int ClipID;

    /// <summary>
    /// Stays false until the first OnEnable runs. This lets an OnEnable trigger skip the enable
    /// that comes with creation.
    /// </summary>
    private bool HasBeenCreated;

    public AudioClip SoundClip;
    public float Volume = 0.5f;
    public float Pitch = 1;
    public float FadeTime = 0.5f;
    public float ReturnFadeTime = 0.5f;
    public bool Loop = false;

    public bool SingleUse = true;

    public bool SetToRemember = true;

    /// <summary>
    /// Is true only while a play or stop call is being dispatched. The trigger handlers check it so
    /// they do not start a second request during that call.
    /// </summary>
    bool IsWorking;

    // Use this for initialization
    void Start()
    {
        if (Trigger == _Trigger.Created)
        {
            PlaySound();
        }
    }

    void OnEnable()
    {
        // Unity runs OnEnable before Start, so the first call here is the creation itself. That
        // call only sets HasBeenCreated, and sound plays from the second enable onward.
        if (Trigger == _Trigger.OnEnable && IsWorking == false)
        {
            if (HasBeenCreated)
            {
                PlaySound();
            }
            HasBeenCreated = true;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Trigger == _Trigger.MouseDown && IsWorking == false)
        {
            PlaySound();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Trigger == _Trigger.MouseUp && IsWorking == false)
        {
            PlaySound();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Trigger == _Trigger.MouseOver && IsWorking == false)
        {
            PlaySound();
        }
    }

    /// <summary>
    /// These Unity mouse callbacks repeat the pointer handlers for objects clicked through a
    /// collider instead of the EventSystem.
    /// </summary>
    void OnMouseDown()
    {
        if (Trigger == _Trigger.MouseDown && IsWorking == false)
        {
            PlaySound();
        }
    }

    void OnMouseUp()
    {
        if (Trigger == _Trigger.MouseUp && IsWorking == false)
        {
            PlaySound();
        }
    }

    void OnMouseEnter()
    {
        if (Trigger == _Trigger.MouseOver && IsWorking == false)
        {
            PlaySound();
        }
    }

    /// <summary>
    /// Returns true for Ambience, CustomSFX and SFX, and false for Music and CustomMusic. The SFX
    /// toggle applies to exactly this group.
    /// </summary>
    bool AllSFX
    {
        get
        {
            if (SoundType == _Type.Ambience || SoundType == _Type.CustomSFX || SoundType == _Type.SFX)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// An ID of -1 plays the configured ClipID. Any other ID is used for this call only. For
    /// example, with ClipID 3, PlayClip(51) plays clip 51 and ClipID is 3 again afterwards.
    /// </summary>
    public void PlayClip(int _ID = -1)
    {
        if (GameGUI.SfxToggleOn == false && AllSFX == true)
            return;

        int oldID = ClipID;
        if (_ID != -1)
        {
            ClipID = _ID;
            PlaySound();
            ClipID = oldID;
        }
        else
        {
            PlaySound();
        }
    }

    public void PlayClipOveride(int _ID = -1)
    {
        // Only the music types pass this check. The music toggle is still checked inside
        // PlaySound.
        if (AllSFX == true)
            return;

        int oldID = ClipID;
        if (_ID != -1)
        {
            ClipID = _ID;
            PlaySound();
            ClipID = oldID;
        }
        else
        {
            PlaySound();
        }
    }

    /// <summary>
    /// The purchased flag reaches SoundController only when SoundType is Ambience.
    /// </summary>
    public void PlayAMBClip(int _ID = -1, bool purchased = true)
    {
        if (GameGUI.SfxToggleOn == false && AllSFX == true)
            return;

        int oldID = ClipID;
        if (_ID != -1)
        {
            ClipID = _ID;
            PlaySound(purchased);
            ClipID = oldID;
        }
        else
        {
            PlaySound(purchased);
        }
    }

    /// <summary>
    /// Unlike the ID-based methods, this one keeps the new SoundType, SoundClip and Loop, so later
    /// triggered plays use them too.
    /// </summary>
    public void PlayCustomSoundClip(AudioClip clip, _Type type, bool loop = true)
    {
        if (!GameGUI.SfxToggleOn)
        {
            if (type == _Type.Ambience || type == _Type.CustomSFX || type == _Type.SFX)
                return;
        }
        if (!GameGUI.MusicToggleOn)
        {
            if (type == _Type.CustomMusic || type == _Type.Music)
                return;
        }
        SoundType = type;
        SoundClip = clip;
        Loop = loop;

        PlaySound();
    }

    /// <summary>
    /// Uses the same pattern as PlayClip: -1 stops the configured ClipID, and any other ID replaces
    /// it for this one call.
    /// </summary>
    public void StopClip(int _ID = -1)
    {
        int oldID = ClipID;
        if (_ID != -1)
        {
            ClipID = _ID;
            StopSound();
            ClipID = oldID;
        }
        else
        {
            StopSound();
        }
    }

    public void PlayOldSound()
    {
        SoundController.Instance.PlayOldSound();
    }

    public void StopSound()
    {
        IsWorking = true;

        if (SoundType == _Type.Music)
        {
            SoundController.Instance.StopSound(true, ClipID);
        }
        else if (SoundType == _Type.SFX)
        {
            SoundController.Instance.StopSound(false, ClipID);
        }
        else if (SoundType == _Type.Ambience)
        {
            SoundController.Instance.StopAmbientSound(ClipID);
        }
        else if (SoundType == _Type.CustomMusic)
        {
                SoundController.Instance.StopSound(true, ClipID);
        }

        IsWorking = false;
    }

    /// <summary>
    /// Passes force as true, so PlaySound skips both toggle checks.
    /// </summary>
    internal void ForcePlayClip(int _ID)
    {
        int oldID = ClipID;
        if (_ID != -1)
        {
            ClipID = _ID;
            PlaySound(true, true);
            ClipID = oldID;
        }
        else
        {
            PlaySound(true, true);
        }
    }

    void onExit()
    {
        if (SoundType == _Type.Music)
        {
            SoundController.Instance.StopSound(true, ClipID);
        }
    }

    /// <summary>
    /// With force false, an off toggle stops only the sound group it covers. The call needs
    /// SoundController.Instance. When the instance is missing, nothing plays and SingleUse does not
    /// disable the component, so a later trigger can try again.
    /// </summary>
    void PlaySound(bool purchasedd = true, bool force = false)
    {
        if (!GameGUI.SfxToggleOn && force == false)
        {
            if (SoundType == _Type.Ambience || SoundType == _Type.CustomSFX || SoundType == _Type.SFX)
                return;
        }
        if (!GameGUI.MusicToggleOn && force == false)
        {
            if (SoundType == _Type.CustomMusic || SoundType == _Type.Music)
                return;
        }
        if (SoundController.Instance != null)
        {
            IsWorking = true;
            if (SoundType == _Type.Music)
            {
                // Only Music and Ambience pass SetToRemember. SFX always passes true.
                SoundController.Instance.PlayNewSound(true, ClipID, false, SetToRemember);
            }
            else if (SoundType == _Type.SFX)
            {
                SoundController.Instance.PlayNewSound(false, ClipID, false, true);
            }
            else if (SoundType == _Type.CustomMusic)
            {
                    SoundController.Instance.PlayCustomSound(true, SoundClip, Volume, Pitch, Loop, FadeTime, ReturnFadeTime);
            }
            else if (SoundType == _Type.CustomSFX)
            {
                // Custom SFX always plays once with no fades, whatever Loop and the fade fields
                // hold.
                SoundController.Instance.PlayCustomSound(false, SoundClip, Volume, Pitch, false, 0f, 0f);
            }
            else if (SoundType == _Type.Ambience)
            {
                SoundController.Instance.PlayNewAmbienceSound(ClipID, false, SetToRemember, purchasedd);
            }

            IsWorking = false;
            if (SingleUse == true)
            {
                this.enabled = false;
            }
        }
        else
        {
            Debug.Log("SoundController has no instance set. Sound played too early.");
        }
    }

    /// <summary>
    /// Plays an SFX ID without needing a component instance. The early returns are unconditional,
    /// so either toggle being off blocks it unless force is set.
    /// </summary>
    static internal void PlayStaticSFXClip(int sfxID, bool purchasedd = true, bool force = false)
    {
        if (!GameGUI.SfxToggleOn && force == false)
        {
            return;
        }
        if (!GameGUI.MusicToggleOn && force == false)
        {
            return;
        }
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayNewSound(false, sfxID, false, true);
        }
        else
        {
            Debug.Log("SoundController has no instance set. Sound played too early.");
        }
    }
}

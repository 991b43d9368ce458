/*
 * Keeps a UI toggle and the isON field in step, finding the GenericUIToggle on the same object
 * lazily. A change made by the user plays an on or off sound, but no sound plays in the first two
 * seconds after a level loads. SetToggleValNoSound changes the state silently, and OnEnable uses
 * it to push isON back onto the toggle.
 */
using GenericUI;
using UnityEngine;

public class ToggleControl : MonoBehaviour
{

    public bool isON;
    private GenericUIToggle toggleUI;
    internal GenericUIToggle ToggleUI {
        get { 
            if (toggleUI != null) {
                return toggleUI;
            }

            toggleUI = this.gameObject.GetComponent<GenericUIToggle>();
            return toggleUI;
        }
    }
    internal UnityEngine.UI.Toggle Toggle {
        get {
            return ToggleUI.Toggle;
        }
    }
    void Awake()
    {
        ToggleUI.ToggleChanged(isON);
           
        // Setting Toggle.isOn before the listener is added keeps this first sync from reaching
        // SetToggleValSound.
        ToggleMethod(isON);
       ToggleUI.Toggle.onValueChanged.AddListener(SetToggleValSound);
    }

    private bool canPlaySFX = true;
    void SetToggleValSound(bool val) {
        if (Time.timeSinceLevelLoad > 2f) {
            if (canPlaySFX) {
                if (val) {
                    PlaySoundChild.PlayStaticSFXClip(68);
                }
                else {
                    PlaySoundChild.PlayStaticSFXClip(67);
                }

                // The flag blocks further sounds until CanPlaySound runs 0.1 seconds after a
                // change.
                canPlaySFX = false;
            }

            Invoke(nameof(CanPlaySound), 0.1f);
        }

        ToggleMethod(val);
    }

    void CanPlaySound() {
        canPlaySFX = true;
    }
    public void SetToggleValNoSound(bool val) {
        ToggleMethod(val);
    }

    private void ToggleMethod(bool val) {
        isON = val;
        ToggleUI.Toggle.isOn = val;
    }

    private void OnEnable() {
        SetToggleValNoSound(isON);
    }
}

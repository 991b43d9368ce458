/*
 * Keeps the player's vibrate setting and binds it to whichever vibrate toggle the current menu
 * offers, binding again on each menu change. A toggle change saves at once to an ES2 file and an
 * ES3 key. Loading reads the ES2 file and copies its value to ES3; if the ES2 file is missing,
 * both are written with vibration on. Vibrate ignores its arguments and vibrates the handheld only
 * when the setting is on.
 */
using System.ComponentModel.Design;
using UnityEngine;
using UnityEngine.SceneManagement;
using ES3Internal;
using Microsoft.Win32;

public class VibrateManager : MonoBehaviour, SavingSystem.SavingScript, SavingSystem.SavingAssets {
    private bool shouldVibrate = true;
    public static VibrateManager _VM;
    [SerializeField] private GameGUI _GameGUI;

    public ToggleControl _ToggleControl {
        get { return _GameGUI.VibrateToggleControl; }
    }


    #region Save

    public string ISaveID {
        get { return "vibrate"; }
    }

    public string ISubFolder {
        get { return GameGUI.settingsSubFolder; }
    }

    #endregion


    void Awake() {
        _VM = this;
    }

    void Start() {
        ILoadMethod();
        JoinToggle();
        // The current menu is joined once before subscribing; OnDestroy removes the handler so
        // this object is not called after it is destroyed.
        GameGUI.onMenuChanged += JoinToggle;
    }

    void OnDestroy() {
        GameGUI.onMenuChanged -= JoinToggle;
    }

    /// <summary>
    /// Each menu swap builds a new touch menu with its own toggle (the controller menu has none).
    /// </summary>
    void JoinToggle() {
        if (_ToggleControl == null)
            return;
        // The stored value is set before the listener is added, so showing it does not trigger
        // another save.
        _ToggleControl.SetToggleValNoSound(shouldVibrate);
        _ToggleControl.Toggle.onValueChanged.AddListener(ShouldDoVibrate);
    }

    private void ShouldDoVibrate(bool vibrate) {
        shouldVibrate = vibrate;
        ISaveMethod();
    }

    public void Vibrate(string type, int numberOfXs) {
        if (shouldVibrate)
            Handheld.Vibrate();
    }

    #region Save

    public void ISaveMethod() {
        ES2.Save(shouldVibrate, GameControl.currentDir + "Vibrate/Vibrate.es");
        SaveES3Data();
    }

    void SaveES3Data() {
        //SAVES WITHIN THE ES3 TAG
        ES3.Save("shouldVibrate", shouldVibrate, GameControl.currentDir + "Vibrate/Vibrate.es3");
    }

    public void ILoadMethod() {
        if (ES2.Exists(GameControl.currentDir + "Vibrate/Vibrate.es")) {
            shouldVibrate = ES2.Load<bool>(GameControl.currentDir + "Vibrate/Vibrate.es");
            SaveES3Data();
        }
        else {
            shouldVibrate = true;
            ISaveMethod();
        }
        
    }

    public void IResetSave() {
        ES2.Delete(GameControl.currentDir + "Vibrate/Vibrate.es");
        ES3.DeleteFile(GameControl.currentDir + "Vibrate/Vibrate.es3");
    }

    public object IGetAttributes() {
        return new
            Settings_Vibrate() {
                _shouldVibrate = shouldVibrate,
        };
    }

    public void ISetAttributes(object obj) {
        // The object must be a boxed Settings_Vibrate, the same type IGetAttributes returns.
        Settings_Vibrate vib = (Settings_Vibrate) obj;
        this.shouldVibrate = vib._shouldVibrate;
    }

    #endregion

    [System.Serializable]
    public struct Settings_Vibrate {
        [SerializeField]
        public bool _shouldVibrate;
    }
}

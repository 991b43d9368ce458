/*
 * Keeps the portrait-or-landscape choice, stores it and applies it to Screen.orientation. MStart
 * loads the stored flag and applies it. ILoadMethod reads the ES2 entry tagged isPortrait under
 * GameControl.currentDir and copies it into an ES3 file, or writes true when no entry exists.
 * IGetAttributes and ISetAttributes move the flag in and out of a Settings_Orientation struct for
 * the saving system. The IsPortrait setter only changes the field, so callers must call
 * ChangeOrientation or ISaveMethod for a change to show or be stored.
 */
using UnityEngine;

public class OrientationControl : MonoBehaviour, SavingSystem.SavingScript, SavingSystem.SavingAssets
{
    public bool IsPortrait
    {
        get
        {
            return isPortrait;
        }

        set
        {
            isPortrait = value;
        }
    }

    private bool isPortrait = true;

    #region Saving&Loading

    public string ISaveID => "orientation";
    public string ISubFolder => GameGUI.settingsSubFolder;

    [System.Serializable]
    public struct Settings_Orientation
    {
        [SerializeField]
        public bool _isPortrait;
    }

    public void MStart()
    {
        ILoadMethod();
        ChangeOrientation(isPortrait);
    }

    public void ISaveMethod()
    {
        // The ES2 entry is written first and then the ES3 copy, so both stores end up holding the
        // same flag.
        ES2.Save(isPortrait, GameControl.currentDir + "Sound.es?tag=isPortrait");
        SaveES3Data();
    }

    public void ILoadMethod()
    {
        if (ES2.Exists(GameControl.currentDir + "Sound.es?tag=isPortrait"))
        {
            isPortrait = ES2.Load<bool>(GameControl.currentDir + "Sound.es?tag=isPortrait");
            SaveES3Data();
        }
        else
        {
            // With no stored entry the default is portrait, written so the next load finds it; the
            // ES3 copy is not written on this path.
            isPortrait = true;
            ES2.Save(isPortrait, GameControl.currentDir + "Sound.es?tag=isPortrait");
        }
        ChangeOrientation(isPortrait);
    }

    void SaveES3Data()
    {
        ES3.Save<bool>("isPortrait", isPortrait, GameControl.currentDir + "Sound.es3");
    }

    internal void ChangeOrientation(bool val)
    {
        // A landscape mobile controller overrides the stored choice, forcing LandscapeLeft
        // whatever val is.
        if (GameGUI.IsMobileControllerLandscape)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else
        {
            if (val)
            {
                Screen.orientation = ScreenOrientation.Portrait;
            }
            else
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        }
    }

    internal void SetDefaultValues()
    {
        // Resets to portrait and saves it, but does not call ChangeOrientation, so the screen
        // keeps its current orientation until the next apply.
        IsPortrait = true;
        ISaveMethod();
    }

    public void IResetSave()
    {

    }

    public object IGetAttributes()
    {
        return new Settings_Orientation
        {
            _isPortrait = IsPortrait
        };
    }

    public void ISetAttributes(object obj)
    {
        // The cast unboxes obj; any object that is not a Settings_Orientation throws
        // InvalidCastException, and null throws NullReferenceException.
        Settings_Orientation attribute = (Settings_Orientation)obj;
        IsPortrait = attribute._isPortrait;
    }

    #endregion
}

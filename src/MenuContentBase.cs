/*
 * Abstract base for an in-game menu. It holds inspector references to panels, buttons, toggles and
 * the stats component, and leaves opening, showing and hiding panels to subclasses. MStart wires
 * the orientation control, the generic UI root and the stats, and must run before any load, save
 * or orientation switch, since those use OrientationControl. Saving, loading and resetting pass
 * through to OrientationControl. Confirmation panels are tracked by a type number taken from
 * MenuConfirmConfigs.
 */
using SavingSystem;
using System.Collections;
using UnityEngine;
public abstract class MenuContentBase : MonoBehaviour, SavingScript, SavingAssets
{
    /// <summary>
    /// Values stored in confirmationPanelType. The default of -1 in ShowConfirmationPanel matches
    /// neither of them.
    /// </summary>
    public static class MenuConfirmConfigs { public const int DeleteSave = 0, QuitAll = 1; }

    public enum MenuPanels
    {
        Normal,
        MoreOptions,
        Stats,
        Audio,
        Language,
        Credits
    }

    protected GenericUI.GenericUIBase GenericUI;

    protected MenuPanels currentMenuPanel;

    [Header("Main UI Panels")]
    [SerializeField] internal GenericUI.GenericUIPanel NormalOptionsPanel;
                                                                        


    //btns and togglses
    [Header("Main Options")]
    [SerializeField] internal GenericUI.GenericUIButton worldBtn;
    [SerializeField] internal GenericUI.GenericUIButton restartBtn;
    [SerializeField] internal GenericUI.GenericUIToggle toggleSFX;
    [SerializeField] internal GenericUI.GenericUIToggle toggleMusic;
    [SerializeField] internal GenericUI.GenericUISlider sliderHypnotic;

    [Header("More Options")]
    [SerializeField] internal GenericUI.GenericUIButton deleteSaveBtn;
    [SerializeField] internal GenericUI.GenericUIToggle hintToggle;
    

    
    //more options panel
    [Header("Delete Save UI")]
    [SerializeField] protected GenericUI.GenericUIPanel DeleteSaveConfirmPanel;
    [SerializeField] internal GenericUI.GenericUIButton DeleteSaveConfirmBtn;
    [SerializeField] internal GenericUI.GenericUIButton DeleteSaveCancelBtn;


    ///quit buttons
    [Header("Quit Game UI")]
    [SerializeField] internal GenericUI.GenericUIButton QuitButton;
    [SerializeField] protected GenericUI.GenericUIPanel QuitGameConfirmPanel;
    [SerializeField] internal GenericUI.GenericUIButton QuitGameConfirmBtn;
    [SerializeField] internal GenericUI.GenericUIButton QuitGameCancelBtn;


    //stats
    [Header("Stats")]
    [SerializeField] internal StatsBase _Stats;

    //language control
    [Header("Language")]
    [SerializeField] internal GenericUI.GenericUIPanel LanguagePanel;
    [SerializeField] internal GenericUI.GenericUIToggle[] LangToggles;

    [Header("Orientation")]
    protected OrientationControl OrientationControl;
    [SerializeField] protected GenericUI.GenericUIToggle OrientationToggle;
    [SerializeField] protected ToggleControl OrientationTglControl;
    /// <summary>
    /// The subclass supplies the orientation chosen in the UI, and SwitchOrientation stores it as
    /// IsPortrait, so true means portrait.
    /// </summary>
    protected abstract bool getOrientation { get; }


    //runtime variables
    internal bool showingConfirmationPanel;
    internal int confirmationPanelType;

    GameGUI.ChangeMenuType SetMenuType;
    /// <summary>
    /// The GenericUIBase must sit on this same GameObject. Each call adds another listener to the
    /// orientation toggle, so a second call would make SwitchOrientation run twice per change.
    /// </summary>
    public virtual void MStart(OrientationControl orientationControl, GameGUI.ChangeMenuType setMenuType)
    {
        OrientationControl = orientationControl;
        GenericUI = gameObject.GetComponent<GenericUI.GenericUIBase>();
        _Stats.MStart();

        SetMenuType = setMenuType;
        OrientationToggle.Toggle.onValueChanged.AddListener(delegate { SwitchOrientation(); });
    }

    public abstract string ISaveID { get; }
    public string ISubFolder => GameGUI.settingsSubFolder;
    /// <summary>
    /// Returns a new empty object, and ISetAttributes ignores its argument, so the menu adds no
    /// attributes of its own.
    /// </summary>
    public object IGetAttributes()
    {
        return new object { };
    }

    /// <summary>
    /// Orientation is loaded first so the toggle can be set from the loaded IsPortrait value
    /// without playing a sound.
    /// </summary>
    public virtual void ILoadMethod()
    {
        OrientationControl.ILoadMethod();
        OrientationTglControl.SetToggleValNoSound(OrientationControl.IsPortrait);
    }

    public virtual void IResetSave()
    {
        OrientationControl.IResetSave();
    }

    /// <summary>
    /// Stores the UI value, applies it, then saves it through ISaveMethod.
    /// </summary>
    protected void SwitchOrientation()
    {
        OrientationControl.IsPortrait = getOrientation;
        OrientationControl.ChangeOrientation(getOrientation);
        ISaveMethod();
    }

    public virtual void ISaveMethod()
    {
        OrientationControl.ISaveMethod();

    }

    public void ISetAttributes(object obj)
    {

    }

    #region Replaced functions
    protected abstract void MenuOpen();

    internal abstract void ShowPanel(MenuPanels menuPanel, bool hideOldPanel = true);

    internal abstract void HidePanel(MenuPanels menuPanel);

    /// <summary>
    /// Must be run as a coroutine. It shows the root panel, opens the stats, then calls the
    /// subclass's MenuOpen, and finishes after yielding one frame.
    /// </summary>
    internal IEnumerator MenuOpenAction()
    {
        GenericUI.ShowPanel = true;
        _Stats.MenuOpen();
        MenuOpen();     //overriden this function
        yield return null;
    }

    /// <summary>
    /// Does nothing by default; subclasses may override it.
    /// </summary>
    internal virtual void MenuClose()
    {
    }

    /// <summary>
    /// Hides only the root panel and does not call MenuClose.
    /// </summary>
    internal void HideInGameMenu()
    {
        GenericUI.ShowPanel = false;
    }



    #endregion

    #region UI Buttons functions

    /// <summary>
    /// The base version only records the flag and the type.
    /// </summary>
    internal virtual void ShowConfirmationPanel(int confirmType = -1)
    {
        showingConfirmationPanel = true;
        confirmationPanelType = confirmType;
    }

    /// <summary>
    /// Clears the flag and hides the panel matching the stored type. A type of -1 hides nothing.
    /// </summary>
    internal virtual void HideConfirmationPanel()
    {
        showingConfirmationPanel = false;
        if (confirmationPanelType == MenuConfirmConfigs.DeleteSave)
        {
            DeleteSaveConfirmPanel.ShowPanel = false;
        }
        else if (confirmationPanelType == MenuConfirmConfigs.QuitAll)
        {
            QuitGameConfirmPanel.ShowPanel = false;
        }
    }

    /// <summary>
    /// Shows the language panel; HideLanguagePanel below does the reverse.
    /// </summary>
    protected void ShowLanguagePanel()
    {
        LanguagePanel.ShowPanel = true;
    }

    protected void HideLanguagePanel()
    {
        LanguagePanel.ShowPanel = false;
    }


    /// <summary>
    /// Shows the stats component's panel; HideStatsPanel below does the reverse.
    /// </summary>
    protected void ShowStatsPanel()
    {
        _Stats.UIPanel.ShowPanel = true;
    }

    protected void HideStatsPanel()
    {
        _Stats.UIPanel.ShowPanel = false;

    }
    #endregion
}

/*
 * Builds and drives the in-game options menu. It instantiates either the touch (Normal) or the
 * controller layout prefab as a child, wires that child's toggles and buttons to handlers here,
 * and opens or closes it from the options button, the gamepad Start/Back actions, or the restart
 * and world buttons. Opening pauses the game, sets the blur animator's InMenu flag and raises
 * onMenuOpened; closing reverses that and raises onMenuClosed. On a device change, SetMenuType can
 * swap layouts: it closes an open menu, builds the new child, reloads saved settings, rewires
 * events and reopens. Sound and hint settings are written with both ES2 and ES3 under
 * GameControl.currentDir.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using GenericUI;

/// <summary>
/// The saving members read and write the toggles of whichever menu child is current, so
/// currentMenuChild must already exist (Awake creates it) before any of them run.
/// </summary>
public class GameGUI : MonoBehaviour, SavingSystem.SavingScript, SavingSystem.SavingAssets
{
    /// <summary>
    /// SetMenuType has this signature and is handed to each menu child in MStart; NotSet means
    /// "decide from gamepad presence".
    /// </summary>
    public delegate void ChangeMenuType(MenuType menuType = MenuType.NotSet);
    public delegate void MenuChanged();
    public delegate void MenuState();
    /// <summary>
    /// onMenuOpened fires at the end of MenuOpenAction, onMenuClosed at the end of HideInGameMenu.
    /// </summary>
    public static event MenuState onMenuOpened;
    public static event MenuState onMenuClosed;

    public static readonly string settingsSubFolder = "settings_Data";

    //Singleton
    private static GameGUI instance = null;

    /// <summary>
    /// The live layout instance. Nearly every member dereferences it, and SetMenuObjType replaces
    /// it when the layout changes.
    /// </summary>
    private MenuContentBase currentMenuChild = null;
    private MenuType currentMenuType;

    /// <summary>
    /// Invoked with the toggle's new isOn value from SwitchMusicToggle / SwitchSFXToggle, just
    /// before the settings are saved.
    /// </summary>
    internal static System.Action<bool> MusicToggleChange;
    internal static System.Action<bool> SFXToggleChange;

    /// <summary>
    /// While true, NormalOptions and HideInGameMenu do nothing; in this class it is only ever set
    /// to false.
    /// </summary>
    private bool isBlurring = false;
    private bool menuOpen = false;
    /// <summary>
    /// True from the start of SwitchNewMenu until DestroyMenu removes the old child 0.5 s later; it
    /// lets ActivateInGameMenu close an open menu even during a shape swipe.
    /// </summary>
    private bool switchingMenu;

    private ControllerInput gameContollerInput;

    [SerializeField] private ErrorMessageInstance ErrorMessageInstance;

    /// <summary>
    /// Static view of the singleton's state, so it throws if read before Awake has set instance.
    /// </summary>
    public static bool IsMenuOpen
    {
        get => instance.menuOpen;
    }

    /// <summary>
    /// worldBtn and restartBtn forward to the current child, so after a layout swap they return the
    /// new child's buttons.
    /// </summary>
    public GenericUIButton worldBtn
    {
        get => currentMenuChild.worldBtn;
    }
    public GenericUIButton restartBtn
    {
        get => currentMenuChild.restartBtn;
    }

    /// <summary>
    /// Only the Normal (touch) menu has a vibration toggle; null in the controller layout.
    /// </summary>
    public ToggleControl VibrateToggleControl => (currentMenuChild as MenuContentDefault)?.VibrateToggleControl;

    /// <summary>
    /// Static accessors read from the singleton and need Awake to have run.
    /// </summary>
    public static MenuType CurrentMenuType => instance.currentMenuType;

    public static WorldManager.WorldBtnMode Mode => instance.mode;

    /// <summary>
    /// Fixed at false.
    /// </summary>
    public static bool IsMobileControllerLandscape => false;

    public WorldManager.WorldBtnMode mode;


    [SerializeField] private WorldManager WorldManager;
    [SerializeField] private RoundManager _RM;
    [SerializeField] private GameManager GameMScript;
    [SerializeField] private Game _Game;
    [SerializeField] private XManager _Xmanager;
    [SerializeField] private Transform menuChildParent;
    [SerializeField] private GameObject menuDefault;
    [SerializeField] private GameObject menuConsole;
    [SerializeField] private WorldBackButton _backButton;
    [SerializeField] private OptionsButton OptionsButton;

    [SerializeField] private Animator camBlurAnim;


    /// <summary>
    /// Awake runs before OnEnable on the same object, so gameContollerInput has already been
    /// created when these handlers are attached.
    /// </summary>
    private void OnEnable()
    {
        gameContollerInput.Menu.StartButton.performed += StartButton_performed;
        gameContollerInput.Menu.BackButton.performed += BackButton_performed;
        gameContollerInput.Menu.Enable();
        InputSystem.onDeviceChange += InputSystem_onDeviceChange;
    }

    /// <summary>
    /// Any add, remove or other device change triggers a recheck; SetMenuType(NotSet) swaps only
    /// when the layout no longer matches gamepad presence.
    /// </summary>
    private void InputSystem_onDeviceChange(InputDevice device, InputDeviceChange change)
    {
        SetMenuType();
    }

    /// <summary>
    /// With NotSet, it swaps only on a mismatch: a Normal menu with a gamepad now present calls
    /// SwitchNewMenu(NotSet), and SetMenuObjType then picks Controller. With any other value, it
    /// simply flips between Normal and Controller, so SetMenuType(Normal) while already Normal
    /// still switches to Controller.
    /// </summary>
    private void SetMenuType(MenuType menuType = MenuType.NotSet)
    {
        if (menuType == MenuType.NotSet)
        {
            bool hasGamepad = StaticGameTools.HasGamepad;
            if (hasGamepad && CurrentMenuType == MenuType.Normal)
            {
                // Passing NotSet on lets SetMenuObjType choose the layout from gamepad presence.
                SwitchNewMenu(menuType);
            }
            else if (!hasGamepad && CurrentMenuType == MenuType.Controller)
            {
                SwitchNewMenu(menuType);
            }
        }
        else
        {
            if (CurrentMenuType == MenuType.Normal)
            {
                SwitchNewMenu(MenuType.Controller);
            }
            else if (CurrentMenuType == MenuType.Controller)
            {
                SwitchNewMenu(MenuType.Normal);
            }
        }


        // Replaces the current layout. The old menu is closed, the new child is built and loaded
        // with saved settings, events are wired, and the menu is reopened if it was open.
        void SwitchNewMenu(MenuType newMenu)
        {
            switchingMenu = true;

            bool wasMenuOpen = menuOpen;
            // ActivateInGameMenu can return without closing while it is only backing out of a
            // sub-panel; during a shape swipe switchingMenu still lets it close (and keeps the
            // reopening below from opening). The loop keeps calling it until menuOpen is false.
            while (menuOpen)
            {
                ActivateInGameMenu();
            }

            // The old child is destroyed 0.5 s later by the coroutine, which also clears
            // switchingMenu; the new child is created right away, so both exist for that half
            // second.
            StartCoroutine(DestroyMenu(currentMenuChild.gameObject, wasMenuOpen));

            // Normal Default settings stuff on load
            SetMenuObjType(newMenu);
            
            // Loading before SetCurrentMenuEvents means setting the new toggles' isOn fires none
            // of this class's handlers, so no click sound plays and no save happens.
            ILoadMethod();
            SetCurrentMenuEvents();

            // Reopening here puts the user back in the menu, now shown in the new layout.
            if (wasMenuOpen)
                ActivateInGameMenu();
        }
    }

    /// <summary>
    /// Raised at the end of every SetMenuObjType, after the new child's MStart.
    /// </summary>
    public static MenuChanged onMenuChanged;

    /// <summary>
    /// menuIsOpen is not read; the delay only spaces the destruction from the swap.
    /// </summary>
    private IEnumerator DestroyMenu(GameObject menuObject, bool menuIsOpen)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(menuObject);
        switchingMenu = false;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Mirrors OnEnable so the input actions and the device-change handler are released together.
    /// </summary>
    private void OnDisable()
    {
        gameContollerInput.Menu.StartButton.performed -= StartButton_performed;
        gameContollerInput.Menu.BackButton.performed -= BackButton_performed;
        gameContollerInput.Menu.Disable();

        InputSystem.onDeviceChange -= InputSystem_onDeviceChange;
    }

    /// <summary>
    /// Back only acts while the menu is open, stepping out of a sub-panel or closing; Start opens
    /// or closes the menu in any state.
    /// </summary>
    private void BackButton_performed(InputAction.CallbackContext obj)
    {
        if (menuOpen)
        {
            ActivateInGameMenu();
        }
    }

    private void StartButton_performed(InputAction.CallbackContext obj)
    {
        ActivateInGameMenu();
    }

    [Header("Orientation")]
    [SerializeField] protected OrientationControl OrientationControl;

    #region MonoBehaviour
    /// <summary>
    /// instance is set first so the static accessors work. OrientationControl loads before the
    /// child is built and passed to it in MStart. The input actions are created here so OnEnable
    /// can subscribe to them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        OrientationControl.ILoadMethod();

        SetMenuObjType();

        gameContollerInput = new ControllerInput();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Same load-then-wire order as SwitchNewMenu, so initial toggle values trigger no sounds
        // or saves.
        ILoadMethod();
        SetCurrentMenuEvents();

        // The options button is not part of the child, so this listener is added once and survives
        // layout swaps.
        OptionsButton.GenericUIButton.Btn.onClick.AddListener(ActivateInGameMenu);

        OrientationControl.MStart();
    }

    /// <summary>
    /// Attaches listeners to the current child's controls only. Each new child starts without them,
    /// so calling this once per child does not stack handlers.
    /// </summary>
    private void SetCurrentMenuEvents()
    {
        // Each sound toggle plays clip 51, then reports the new value and saves all settings.
        currentMenuChild.toggleMusic.Toggle.onValueChanged.AddListener((bool a) => { PlaySoundChild.PlayStaticSFXClip(51,true,false); SwitchMusicToggle(); });
        currentMenuChild.toggleSFX.Toggle.onValueChanged.AddListener((bool a) => { PlaySoundChild.PlayStaticSFXClip(51, true, false); SwitchSFXToggle(); });

        // Casts to MenuContentDefault, which is valid only because this runs solely when
        // currentMenuType is Normal.
        void NormalMenuType()
        {
            //normal menu
            ((MenuContentDefault)currentMenuChild).OpenStatsBtn.Btn.onClick.AddListener(delegate {
                currentMenuChild.ShowPanel(MenuContentBase.MenuPanels.Stats,true);
            });
            ((MenuContentDefault)currentMenuChild).OpenLanguageBtn.Btn.onClick.AddListener(delegate {
                currentMenuChild.ShowPanel(MenuContentBase.MenuPanels.Language, true);
            });
        }

        void ControllerMenuType()
        {
        }

        // The hint handler reads isOn back from the toggle rather than using the event argument.
        currentMenuChild.hintToggle.Toggle.onValueChanged.AddListener(delegate
        {
            HintToggleChange(currentMenuChild.hintToggle.Toggle.isOn);
        });
        currentMenuChild.deleteSaveBtn.Btn.onClick.AddListener(delegate { DeleteSavePressed(); });
        currentMenuChild.DeleteSaveConfirmBtn.Btn.onClick.AddListener(delegate { DeleteSaveConfirmed(); });
        currentMenuChild.DeleteSaveCancelBtn.Btn.onClick.AddListener(delegate { RemoveDeleteSaveUI(); });

        currentMenuChild.QuitButton.Btn.onClick.AddListener(delegate { ApplicationQuitPressed(); });
        currentMenuChild.QuitGameConfirmBtn.Btn.onClick.AddListener(delegate { QuitAcceptedPressed(); });
        currentMenuChild.QuitGameCancelBtn.Btn.onClick.AddListener(delegate { QuitDeclinedPressed(); });

        // These listeners are added before the action listeners below, so each press first runs
        // ActivateInGameMenu, which closes the menu or backs out of a sub-panel.
        currentMenuChild.restartBtn.Btn.onClick.AddListener(ActivateInGameMenu);
        currentMenuChild.worldBtn.Btn.onClick.AddListener(ActivateInGameMenu);
        // After the menu closes, the round restarts the level or ends it as quit and shows the map.
        currentMenuChild.restartBtn.Btn.onClick.AddListener(delegate { _RM.StartCoroutine(_RM.MenuRestartLevel()); });
        currentMenuChild.worldBtn.Btn.onClick.AddListener(ExitToMenu);

        if (currentMenuType == MenuType.Normal)
        {
            NormalMenuType();
        }
        else
        {
            ControllerMenuType();
        }

        // _index is a new local on each pass, so every lambda keeps its own position. If the same
        // toggle appeared twice in LangToggles, IndexOf would return the first position for both.
        foreach (var item in currentMenuChild.LangToggles)
        {
            //!! This will assign the correct index!
            int _index = System.Array.IndexOf(currentMenuChild.LangToggles, item);
            // Only a toggle switched on asks for its language; the one that the group or
            // LangBtnAnimationState switches off keeps quiet.
            item.Toggle.onValueChanged.AddListener((bool val) => { if (val) ChangeLanguage(_index); });
            
        }

    }
    #endregion
    #region Functions

    /// <summary>
    /// Pushes the value to _Xmanager, plays the click, then saves every setting, not just the hint.
    /// </summary>
    private void HintToggleChange(bool isOn)
    {

        _Xmanager.SetHintToggle(isOn);
        PlaySoundChild.PlayStaticSFXClip(51, true, false);
        ISaveMethod();
    }

    /// <summary>
    /// Picks a layout and instantiates its prefab under menuChildParent without destroying the
    /// previous child; SwitchNewMenu handles that. Example: NotSet with a gamepad connected gives
    /// Controller and instantiates menuConsole.
    /// </summary>
    void SetMenuObjType(MenuType menuType = MenuType.NotSet)
    {
        // Default
        currentMenuType = MenuType.Normal;

        // NotSet follows whether a gamepad is present.
        if (menuType == MenuType.NotSet)
        {
            currentMenuType = StaticGameTools.HasGamepad ? MenuType.Controller : MenuType.Normal;
        }
        else
        {
            currentMenuType = menuType;
        }

        if (currentMenuType == MenuType.Normal)
        {
            GameObject menuObj = GameObject.Instantiate(menuDefault, menuChildParent, false);
            currentMenuChild = menuObj.GetComponent<MenuContentBase>();
        }
        else if (currentMenuType == MenuType.Controller)
        {
            GameObject menuObj = GameObject.Instantiate(menuConsole, menuChildParent, false);
            currentMenuChild = menuObj.GetComponent<MenuContentBase>();
        }
        

        // The child gets the orientation control and SetMenuType as its callback for changing
        // layout.
        currentMenuChild.MStart(OrientationControl, SetMenuType);

        onMenuChanged?.Invoke();
    }

    /// <summary>
    /// Only in Level mode is the back button told to show.
    /// </summary>
    private void EnsureButtonShowing()
    {
        if (mode == WorldManager.WorldBtnMode.Level)
        {
            _backButton.ShowButton(mode, false);
        }
    }

    /// <summary>
    /// Quit and delete-save share one confirmation panel; the MenuConfirmConfigs value chooses
    /// which question it asks.
    /// </summary>
    private void ApplicationQuitPressed()
    {
        currentMenuChild.ShowConfirmationPanel(MenuContentBase.MenuConfirmConfigs.QuitAll);
        PlaySoundChild.PlayStaticSFXClip(51, true, false);
    }

    public void QuitAcceptedPressed()
    {
        PlaySoundChild.PlayStaticSFXClip(51, true, false);
        Application.Quit();
    }

    void QuitDeclinedPressed()
    {
        PlaySoundChild.PlayStaticSFXClip(51, true, false);
        currentMenuChild.HideConfirmationPanel();
    }
    
    void DeleteSavePressed()
    {
        Debug.Log("DeleteSavePressed");
        currentMenuChild.ShowConfirmationPanel(MenuContentBase.MenuConfirmConfigs.DeleteSave);
        PlaySoundChild.PlayStaticSFXClip(51, true, false);
    }

    void RemoveDeleteSaveUI()
    {
        currentMenuChild.HideConfirmationPanel();
        PlaySoundChild.PlayStaticSFXClip(51, true, false);
    }

    /// <summary>
    /// The panel is hidden before WorldManager.ResetGame runs.
    /// </summary>
    void DeleteSaveConfirmed()
    {
        currentMenuChild.HideConfirmationPanel();
        WorldManager.ResetGame();
        PlaySoundChild.PlayStaticSFXClip(51, true, false);
    }

    void BlurCompleteOn()
    {
        isBlurring = false;
    }

    void BlurCompleteOff()
    {
        isBlurring = false;
    }

    #endregion

    public bool MenuOpen => menuOpen;

    /// <summary>
    /// Each call either steps back one level or toggles the menu. The local functions return false
    /// after undoing one level and true when nothing is left to undo. Example, Normal layout with
    /// the Language panel open: the first call shows MoreOptions, the second shows Normal, and the
    /// third closes the menu through NormalOptions.
    /// </summary>
    void ActivateInGameMenu()
    {
        bool NormalMenuType()
        {
            if (currentMenuChild.LanguagePanel.ShowPanel)
            {
                currentMenuChild.ShowPanel(MenuContentBase.MenuPanels.MoreOptions, true);
                return false;
            }
            else if (((MenuContentDefault)currentMenuChild).MoreOptionsPanel.ShowPanel)
            {
                currentMenuChild.ShowPanel(MenuContentBase.MenuPanels.Normal, true);
                return false;
            }
            else if (currentMenuChild.showingConfirmationPanel)
            {
                currentMenuChild.HideConfirmationPanel();
                return false;
            }
            else if (currentMenuChild._Stats.UIPanel.ShowPanel)
            {
                currentMenuChild.ShowPanel(MenuContentBase.MenuPanels.Normal, true);
                return false;
            }
            return true;
        }

        bool ControllerMenuType()
        {
            if (currentMenuChild.showingConfirmationPanel)
            {
                currentMenuChild.HideConfirmationPanel();
                return false;
            }
            return true;
        }


        //If currently dropping shape return; an open menu being swapped for the other layout still closes
        if (_Game.ShapeSwiping == true && !(switchingMenu && menuOpen))
        {
            return;
        }


        // The click plays on every call that gets past the swipe check, including the
        // error-message branch.
        PlaySoundChild.PlayStaticSFXClip(51, true, false);

        // A visible error message is dismissed instead of toggling the menu, and the options icon
        // is reset to match menuOpen.
        if(ErrorMessageInstance.UIPanel.ShowPanel)
        {
            ErrorMessageInstance.HideErrorMessage();
            if (menuOpen)
                instance.OptionsButton.ShowIcon(OptionsButton.IconState.Close);
            else
                instance.OptionsButton.ShowIcon(OptionsButton.IconState.Open);
        }
        else
        {
            bool doNormalOptions = false;

            switch (currentMenuType)
            {
                case MenuType.Normal:
                    doNormalOptions = NormalMenuType();
                    break;
                case MenuType.Controller:
                    doNormalOptions = ControllerMenuType();
                    break;
            }

            if (doNormalOptions)
            {
                NormalOptions();
            }
        }
        
    }

    /// <summary>
    /// Sets both the Toggle and its ToggleControl. If the value changes after SetCurrentMenuEvents
    /// has run, the Toggle's event calls HintToggleChange, which plays the click and saves.
    /// </summary>
    internal void SetHint(bool hintActive)
    {
        currentMenuChild.hintToggle.Toggle.isOn = hintActive;
        currentMenuChild.hintToggle.ToggleControl.SetToggleValNoSound(hintActive);
    }

    /// <summary>
    /// Goes through the worldBtn/restartBtn properties, so it affects the current child's buttons.
    /// </summary>
    internal void SetGameMenuBtnHidden(bool hidden)
    {
        worldBtn.SetHidden( hidden);
        restartBtn.SetHidden( hidden);
    }

    void NormalOptions()
    {
        if (!isBlurring)
        {
            // The world and restart buttons show only when MENUSTATE is INGAME, the round is ready and
            // no end process is running. Otherwise they are hidden, but only when the menu is
            // about to open.
            if (GameMScript.MENUSTATE == GameManager.INGAME && _Game.RoundReady && !_RM.IsInEndProcess)
            {
                SetGameMenuBtnHidden(false);
            }
            else
            {
                if (!menuOpen)
                {
                    SetGameMenuBtnHidden(true);
                }
            }

            // An open menu always closes. A closed one opens only when no round end process is
            // running. For example, during an end process with the menu closed, the buttons are
            // hidden and the menu stays shut.
            if (menuOpen)
            {
                HideInGameMenu();
            }
            else
            {
                if (!_RM.IsInEndProcess)
                {
                    StartCoroutine(MenuOpenAction());
                }
            }
        }
    }

    /// <summary>
    /// Action when opening the menu, start the child menu open action then set menuOpen
    /// </summary>
    /// <returns></returns>
    IEnumerator MenuOpenAction()
    {
        // The child's open animation runs as its own coroutine and is not awaited, so menuOpen
        // becomes true in this same frame.
        StartCoroutine(currentMenuChild.MenuOpenAction());

        OptionsButton.ShowIcon(OptionsButton.IconState.Close);
        camBlurAnim.SetBool("InMenu", true);                              //START FULL COLOR EFFECT

        GameBreadCrumbs._crumbs.AddCrumb("InGameMenu");
        GameMScript.MenuPauseGame();                //Pause the Game
        menuOpen = true;
        EnsureButtonShowing();
        // Syncs the language toggles to the current language on every open.
        LangBtnAnimationState((int)LocalisationManager.CurrentLang);
        onMenuOpened?.Invoke();

        yield return null;
    }

    /// <summary>
    /// Action when closing the menu, hide the child menu then clear menuOpen
    /// </summary>
    public void HideInGameMenu()
    {
        // menuOpen is cleared before EnsureButtonShowing and the icon update, and onMenuClosed
        // fires only after the child's MenuClose.
        if (!isBlurring)
        {
            camBlurAnim.SetBool("InMenu", false);
            camBlurAnim.SetBool("InMenu", false);  //END FULL COLOR EFFECT
            currentMenuChild.HideInGameMenu();
            GameMScript.MenuUnPauseGame();
            menuOpen = false;
            EnsureButtonShowing();
            OptionsButton.ShowIcon(OptionsButton.IconState.Open);

            currentMenuChild.MenuClose();

            onMenuClosed?.Invoke();
        }
    }

    public void ExitToMenu()
    {
        GameMScript.ExitToMenu();
    }

    /// <summary>
    /// Defaults to true when no GameGUI exists, such as before Awake or in a scene without one;
    /// MusicToggleOn behaves the same way.
    /// </summary>
    public static bool SfxToggleOn
    {
        get
        {
            if (instance == null)
                return true;
            return instance.currentMenuChild.toggleSFX.IsOn;
        }
    }

    public static bool MusicToggleOn
    {
        get
        {
            if (instance == null)
                return true;
            return instance.currentMenuChild.toggleMusic.IsOn;
        }
    }

    /// <summary>
    /// Forwards to the current child's sliderHypnotic, so it changes after a layout swap.
    /// </summary>
    internal Slider binuralSlider
    {
        get => currentMenuChild.sliderHypnotic.Slider;
    }

    void SwitchSFXToggle()
    {
        SFXToggleChange?.Invoke(currentMenuChild.toggleSFX.Toggle.isOn);
        ISaveMethod();
    }

    void SwitchMusicToggle()
    {
        MusicToggleChange?.Invoke(currentMenuChild.toggleMusic.Toggle.isOn);
        ISaveMethod();
    }

    #region SaveFunctions
    /// <summary>
    /// Snapshot used by IGetAttributes/ISetAttributes; it holds only the two sound toggles, not the
    /// hint.
    /// </summary>
    [System.Serializable]
    public struct Settings_GameGUI
    {
        [SerializeField] public bool _sfxToggleOn;
        [SerializeField] public bool _musicToggleOn;
    }

    public string ISaveID
    {
        get
        {
            return "gameGUI";
        }
    }
    public string ISubFolder => settingsSubFolder;

    /// <summary>
    /// Writes each setting twice, as ES2 tags in Sound.es and as ES3 keys in Sound.es3, then lets
    /// the child save its own settings.
    /// </summary>
    public void ISaveMethod()
    {
        bool settings_sfxToggle = currentMenuChild.toggleSFX.IsOn;
        bool settings_musicToggle = currentMenuChild.toggleMusic.IsOn;

        
        // ES2
        ES2.Save(settings_sfxToggle, GameControl.currentDir + "Sound.es?tag=sfxToggleOn");
        ES2.Save(settings_musicToggle, GameControl.currentDir + "Sound.es?tag=musicToggleOn");
        ES2.Save(currentMenuChild.hintToggle.IsOn, GameControl.currentDir + "Sound.es?tag=hintToggleOn");

        // ES3
        SaveES3Data();


        currentMenuChild.ISaveMethod();
    }

    /// <summary>
    /// Reads the toggles again instead of taking values, so it can also be called from ILoadMethod
    /// to mirror freshly applied ES2 data.
    /// </summary>
    void SaveES3Data()
    {
        bool settings_sfxToggle = currentMenuChild.toggleSFX.IsOn;
        bool settings_musicToggle = currentMenuChild.toggleMusic.IsOn;

        // ES3
        {
            ES3.Save("sfxToggleOn", settings_sfxToggle, GameControl.currentDir + "Sound.es3");


            ES3.Save("musicToggleOn", settings_musicToggle,  GameControl.currentDir + "Sound.es3");
            ES3.Save("hintToggleOn", currentMenuChild.hintToggle.IsOn, GameControl.currentDir + "Sound.es3");
        }

    }

    /// <summary>
    /// Reads from ES2 only. When both sound tags exist it loads them and copies them into ES3. If
    /// either is missing it saves defaults, so a save holding only sfxToggleOn = false comes back
    /// with both sounds on.
    /// </summary>
    public void ILoadMethod()
    {
        bool settings_sfxToggle = true;
        bool settings_musicToggle = true;

        if (ES2.Exists(GameControl.currentDir + "Sound.es?tag=sfxToggleOn") &&
            ES2.Exists(GameControl.currentDir + "Sound.es?tag=musicToggleOn"))
        {
            settings_sfxToggle = ES2.Load<bool>(GameControl.currentDir + "Sound.es?tag=sfxToggleOn");
            settings_musicToggle = ES2.Load<bool>(GameControl.currentDir + "Sound.es?tag=musicToggleOn");
            SaveES3Data();
        }
        else
        {
            SetDefaultValues();
        }

        // SetToggleValNoSound updates the visual control without a click.
        currentMenuChild.toggleSFX.Toggle.isOn = settings_sfxToggle;
        currentMenuChild.toggleSFX.ToggleControl.SetToggleValNoSound(settings_sfxToggle);
        currentMenuChild.toggleMusic.Toggle.isOn = settings_musicToggle;
        currentMenuChild.toggleMusic.ToggleControl.SetToggleValNoSound(settings_musicToggle);
        // The hint setting is kept beside the sound ones; on when never saved.
        bool hint = !ES2.Exists(GameControl.currentDir + "Sound.es?tag=hintToggleOn") || ES2.Load<bool>(GameControl.currentDir + "Sound.es?tag=hintToggleOn");
        SetHint(hint);
        _Xmanager.SetHintToggle(hint);

        // The child loads its own settings after the shared ones.
        currentMenuChild.ILoadMethod();

    }

    /// <summary>
    /// Deletes the whole Sound.es and Sound.es3 files, then the child's data. The toggles on screen
    /// are left as they are.
    /// </summary>
    public void IResetSave()
    {
        //ES2
        ES2.Delete(GameControl.currentDir + "Sound.es");

        //ES3
        ES3.DeleteFile(GameControl.currentDir + "Sound.es3");
        currentMenuChild.IResetSave();
    }

    /// <summary>
    /// ISaveMethod also writes whatever hint value is on the toggle at that moment.
    /// </summary>
    private void SetDefaultValues()
    {
        currentMenuChild.toggleSFX.Toggle.isOn = true;
        currentMenuChild.toggleMusic.Toggle.isOn = true;
        ISaveMethod();
    }

    /// <summary>
    /// Returns the struct boxed as object, which ISetAttributes expects back.
    /// </summary>
    public object IGetAttributes()
    {
        Settings_GameGUI settingsData = new Settings_GameGUI()
        {
            _sfxToggleOn = currentMenuChild.toggleSFX.Toggle.isOn,
            _musicToggleOn = currentMenuChild.toggleMusic.Toggle.isOn,
        };
        return settingsData;
    }

    /// <summary>
    /// The unboxing cast throws if obj is not a Settings_GameGUI. Only toggles that differ are
    /// written, so their change handlers (click and save) run only for real changes.
    /// </summary>
    public void ISetAttributes(object obj)
    {
        Settings_GameGUI settingsData = (Settings_GameGUI)obj;
        if (currentMenuChild.toggleSFX.Toggle.isOn != settingsData._sfxToggleOn)
            currentMenuChild.toggleSFX.Toggle.isOn = settingsData._sfxToggleOn;
        if (currentMenuChild.toggleMusic.Toggle.isOn != settingsData._musicToggleOn)
            currentMenuChild.toggleMusic.Toggle.isOn = settingsData._musicToggleOn;
    }
    #endregion

    /// <summary>
    /// Relies on LangToggles being in the same order as the Langs values.
    /// </summary>
    void ChangeLanguage(int lang)
    {
        LocalisationManager.instance.ChangeLanguage((Langs)lang);
    }

    /// <summary>
    /// Turns on only the toggle at position lang and turns off the rest. For example, lang 2 with
    /// four toggles turns on index 2 only; a lang at or past the count turns all of them off.
    /// </summary>
    void LangBtnAnimationState(int lang)
    {
        int index = 0;
        foreach (var item in currentMenuChild.LangToggles)
        {
            if (index != lang)
            {
                item.Toggle.isOn = false;
            }
            else
            {
                item.Toggle.isOn = true;
            }
            index++;
        }        
    }
}

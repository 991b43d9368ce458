/*
 * Runs a tabbed options menu for a controller: five panels listed in menuPanels, each paired by
 * index with a toggle in tabToggles. Tab left and right switch panels at once, wrapping at the
 * ends. While TabSelection is true, option left and right move a highlight between the tabs, and
 * select opens the highlighted tab through its toggle's listener. ShowPanel records
 * currentMenuPanel, drops tab focus and resyncs the tab index. MStart must run first, since it
 * wires the toggles to ShowPanel and HidePanel.
 */
using GenericUI;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using static GameGUI;

public class MenuContentConsole : MenuContentBase
{
    /// <summary>
    /// Must follow the order of menuPanels, since both arrays share indices; MStart reads
    /// menuPanels[i] for each toggle, so there can be at most five toggles.
    /// </summary>
    [SerializeField] ToggleControl[] tabToggles;
    [Header("Audio")]
    [SerializeField] GenericUIPanel AudioPanel;
    [SerializeField] GenericUIPanel CreditsPanel;
    ControllerInput gameContollerInput;
    [SerializeField] Transform tabSelectorObj;
    [SerializeField] TabSelector TabSelector;
    int currentTabSelection;
    /// <summary>
    /// Tab highlight lerp factor, about 0.25 per frame at 60 frames per second.
    /// </summary>
    const float moveSpeed = 15f;
    bool tabSelection;
    /// <summary>
    /// Sets the tab order and the wrap-around; a panel absent from this list, such as MoreOptions,
    /// gets index -1 from GetMenuPanelIndex.
    /// </summary>
    readonly MenuPanels[] menuPanels = new MenuPanels[] { MenuPanels.Stats, MenuPanels.Normal, MenuPanels.Audio, MenuPanels.Language, MenuPanels.Credits };
    public override string ISaveID => "menu_console";
    int GetMenuPanelIndex(MenuPanels menuPanel) {
        return Array.IndexOf(menuPanels, menuPanel);
    }

    /// <summary>
    /// Setting this shows or hides TabSelector. Setting it to true also resyncs the highlight to
    /// the open panel's tab and snaps tabSelectorObj there, so easing starts from the right tab;
    /// setting it to false leaves currentTabSelection as it is.
    /// </summary>
    internal bool TabSelection {
        get {
            return tabSelection;
        }

        set {
            tabSelection = value;
            TabSelector.ShowPanel = value;
            if (value) {
                currentTabSelection = GetMenuPanelIndex(currentMenuPanel);
                tabSelectorObj.position = tabToggles[currentTabSelection].ToggleUI.UITransform.position;
            }
        }
    }

    protected override bool getOrientation => OrientationToggle.Toggle.isOn;

    void Awake() {
        gameContollerInput = new ControllerInput();
    }

    void OnEnable() {
        gameContollerInput.Menu.Enable();
        gameContollerInput.Menu.MenuTabRight.performed += MenuTabRight_performed;
        gameContollerInput.Menu.MenuTabLeft.performed += MenuTabLeft_performed;
        gameContollerInput.Menu.MenuOptionRight.performed += MenuOptionRight_performed;
        gameContollerInput.Menu.MenuOptionLeft.performed += MenuOptionLeft_performed;
        gameContollerInput.Menu.MenuOptionSelect.performed += MenuOptionSelect_performed;
    }

    /// <summary>
    /// Acts only while the tabs hold focus. Choosing the tab that is already open does nothing, and
    /// focus stays on the tabs. Otherwise focus returns to the rows, and the toggle's
    /// onValueChanged listeners run with true, reaching ShowPanel through TabToggleChanged without
    /// changing the toggle's isOn.
    /// </summary>
    private void MenuOptionSelect_performed(InputAction.CallbackContext obj) {
        if (TabSelection) {
            if (menuPanels[currentTabSelection] == currentMenuPanel) {
                return;
            }

            TabSelection = false;
            tabToggles[currentTabSelection].Toggle.onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// Moves only the highlight, wrapping from 0 to the last toggle; the panel changes on select,
    /// and Update eases tabSelectorObj toward the new tab.
    /// </summary>
    private void MenuOptionLeft_performed(InputAction.CallbackContext obj) {
        if (TabSelection) {
            currentTabSelection--;
            if (currentTabSelection < 0) {
                currentTabSelection = tabToggles.Length - 1;
            }
        }
    }

    private void MenuOptionRight_performed(InputAction.CallbackContext obj) {
        if (TabSelection) {
            currentTabSelection++;
            if (currentTabSelection >= tabToggles.Length) {
                currentTabSelection = 0;
            }
        }
    }


    void OnDisable() {
        gameContollerInput.Menu.Disable();
        gameContollerInput.Menu.MenuTabRight.performed -= MenuTabRight_performed;
        gameContollerInput.Menu.MenuTabLeft.performed -= MenuTabLeft_performed;
        gameContollerInput.Menu.MenuOptionRight.performed -= MenuOptionRight_performed;
        gameContollerInput.Menu.MenuOptionLeft.performed -= MenuOptionLeft_performed;
        gameContollerInput.Menu.MenuOptionSelect.performed -= MenuOptionSelect_performed;
    }

    /// <summary>
    /// Acts only while this menu shows. It wraps by menuPanels.Length: from Stats, at index 0, the
    /// target is 4, Credits. The current panel is hidden, the target toggle is set on without
    /// sound, and the target panel is shown.
    /// </summary>
    private void MenuTabLeft_performed(InputAction.CallbackContext obj) {
        if (!this.GenericUI.ShowPanel) {
            return;
        }
        PlaySoundChild.PlayStaticSFXClip(66, true);
        int currentTabIndex = GetMenuPanelIndex(currentMenuPanel);
        int targetTabIndex = currentTabIndex;
        targetTabIndex--;
        if (targetTabIndex < 0) {
            targetTabIndex = menuPanels.Length - 1;
        }

        HidePanel(menuPanels[currentTabIndex]);
        tabToggles[targetTabIndex].SetToggleValNoSound(true);
        ShowPanel(menuPanels[targetTabIndex]);
    }

    /// <summary>
    /// Mirror of the left handler: from Credits, at index 4, it wraps to 0, Stats.
    /// </summary>
    private void MenuTabRight_performed(InputAction.CallbackContext obj) {
        if (!this.GenericUI.ShowPanel) {
            return;
        }
        PlaySoundChild.PlayStaticSFXClip(66, true);

        int currentTabIndex = GetMenuPanelIndex(currentMenuPanel);
        int targetTabIndex = currentTabIndex;
        targetTabIndex++;
        if (targetTabIndex >= menuPanels.Length) {
            targetTabIndex = 0;
        }

        HidePanel(menuPanels[currentTabIndex]);
        tabToggles[targetTabIndex].SetToggleValNoSound(true);
        ShowPanel(menuPanels[targetTabIndex]);
    }




    public override void MStart(OrientationControl orientationControl, ChangeMenuType setMenuType)
    {
        base.MStart(orientationControl, setMenuType);

        for (int i = 0; i < tabToggles.Length; i++)
        {

            // Copied to a local each iteration so every lambda keeps its own panel; capturing i
            // instead would leave every lambda reading the loop's final value.
            MenuPanels panel = menuPanels[i];
            tabToggles[i].Toggle.onValueChanged.AddListener((bool isOn) => TabToggleChanged(panel, isOn));
        }
    }

    /// <summary>
    /// Every open starts on the Normal tab, setting its toggle silently before showing the panel.
    /// </summary>
    protected override void MenuOpen()
    {
        tabToggles[GetMenuPanelIndex(MenuPanels.Normal)].SetToggleValNoSound(true);
        ShowPanel(MenuPanels.Normal);
    }

    /// <summary>
    /// When the toggle turns on its panel shows, and when it turns off its panel hides.
    /// </summary>
    void TabToggleChanged(MenuPanels menuPanel, bool isOn)
    {
        if (isOn)
        {
            ShowPanel(menuPanel);
        }
        else
        {
            HidePanel(menuPanel);
        }
    }

    /// <summary>
    /// Hides the previous panel only when hideOldPanel is true and the two differ, so re-showing
    /// the open panel just shows it again. Every call drops tab focus, which hides TabSelector;
    /// values outside the switch only update the recorded panel.
    /// </summary>
    internal override void ShowPanel(MenuPanels menuPanel, bool hideOldPanel = true)
    {
        if (hideOldPanel) {
            if (currentMenuPanel != menuPanel) {
                HidePanel(currentMenuPanel);
            }
        }
        
        currentMenuPanel = menuPanel;
        TabSelection = false;
        currentTabSelection = GetMenuPanelIndex(currentMenuPanel);
        switch (menuPanel)
        {
            case MenuPanels.Normal:
                NormalOptionsPanel.ShowPanel = true;
                break;
            case MenuPanels.Stats:
                ShowStatsPanel();
                break;
            case MenuPanels.Audio:
                AudioPanel.ShowPanel = true;
                break;
            case MenuPanels.Language:
                ShowLanguagePanel();
                // LangToggles is indexed by the current language's enum value, so its order must
                // match that enum.
                LangToggles[(int)LocalisationManager.CurrentLang].OnHoverOn();
                break;
            case MenuPanels.Credits:
                CreditsPanel.ShowPanel = true;
                break;
        }
    }

    /// <summary>
    /// Eases the tab highlight only while the menu shows and the tabs hold focus.
    /// </summary>
    private void Update() {
        if (this.GenericUI.ShowPanel && TabSelection) {
            Vector3 targetPosition = Vector3.Lerp(tabSelectorObj.position, tabToggles[currentTabSelection].ToggleUI.UITransform.position, Time.deltaTime * moveSpeed);
            tabSelectorObj.position = targetPosition;
        }
    }

    /// <summary>
    /// Hides the recorded panel after the base close; currentMenuPanel keeps its value.
    /// </summary>
    internal override void MenuClose()
    {
        base.MenuClose();
        HidePanel();
    }

    internal void HidePanel()
    {
        HidePanel(currentMenuPanel);
    }

    /// <summary>
    /// Hides one panel without changing currentMenuPanel; values outside the switch do nothing.
    /// </summary>
    internal override void HidePanel(MenuPanels menuPanel)
    {
        switch (menuPanel)
        {
            case MenuPanels.Normal:
                NormalOptionsPanel.ShowPanel = false;
                break;
            case MenuPanels.Stats:
                HideStatsPanel();
                break;
            case MenuPanels.Audio:
                AudioPanel.ShowPanel = false;
                break;
            case MenuPanels.Language:
                HideLanguagePanel();
                break;
            case MenuPanels.Credits:
                CreditsPanel.ShowPanel = false;
                break;
        }
        
    }



    /// <summary>
    /// After the base call, shows the confirmation panel matching confirmationPanelType and hides
    /// only the normal options panel; other panels keep their state.
    /// </summary>
    internal override void ShowConfirmationPanel(int confirmType = -1)
    {
        base.ShowConfirmationPanel(confirmType);
        if (confirmationPanelType == MenuConfirmConfigs.DeleteSave)
        {
            DeleteSaveConfirmPanel.ShowPanel = true;
        }
        else if (confirmationPanelType == MenuConfirmConfigs.QuitAll)
        {
            QuitGameConfirmPanel.ShowPanel = true;
        }

        if (NormalOptionsPanel.ShowPanel)
        {
            NormalOptionsPanel.ShowPanel = false;
        }
    }

    /// <summary>
    /// Re-shows the recorded panel; because it equals the current one nothing is hidden first, and
    /// tab focus is cleared.
    /// </summary>
    internal override void HideConfirmationPanel()
    {
        base.HideConfirmationPanel();
        
        ShowPanel(currentMenuPanel, true);
    }

    public override void ILoadMethod()
    {
        base.ILoadMethod();
    }


    public override void IResetSave()
    {
        base.IResetSave();
    }

    public override void ISaveMethod()
    {
        base.ISaveMethod();
    }
}

/*
 * Runs the default options menu: a normal panel and a more-options panel, plus stats and language
 * panels. ShowPanel and HidePanel switch between them through currentMenuPanel. The language panel
 * stands in for the more-options panel: showing it hides that panel, and hiding it shows that
 * panel again. A confirmation dialog hides both main panels and later restores exactly the ones
 * that were showing.
 */
using GenericUI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using static GameGUI;

public class MenuContentDefault : MenuContentBase
{
    [Header("Main UI Panels")]
    [SerializeField] internal GenericUIPanel MoreOptionsPanel;
    [Header("Stats")]
    [SerializeField] internal GenericUIButton OpenStatsBtn;
    [Header("Language")]
    [SerializeField] internal GenericUIButton OpenLanguageBtn;

    [Header("More Options")]
    [SerializeField] private GenericUIButton MoreOptionsBtn;
    [Header("Vibrate")]
    [SerializeField] internal ToggleControl VibrateToggleControl;

    protected override bool getOrientation => OrientationToggle.Toggle.isOn;

    public override string ISaveID => "menu_default";

    /// <summary>
    /// Visibility of the two main panels, recorded in ShowConfirmationPanel and read back in
    /// HideConfirmationPanel.
    /// </summary>
    protected bool deltaShowingMorePanel, deltaShowingNormalPanel;

    public override void MStart(OrientationControl orientationControl, ChangeMenuType setMenuType)
    {
        // Both orientation toggles are set on before base.MStart, so getOrientation already
        // returns true during base setup.
        OrientationToggle.Toggle.isOn = true;
        OrientationTglControl.SetToggleValNoSound(true);
        
        base.MStart(orientationControl, setMenuType);
        NormalOptionsPanel.ShowPanel = true;

        // Goes through ShowPanel, so the previously recorded panel is hidden when it differs.
        MoreOptionsBtn.Btn.onClick.AddListener(()=> {
            ShowPanel(MenuPanels.MoreOptions);
            PlaySoundChild.PlayStaticSFXClip(51, true);
        });
    }

    public override void ISaveMethod()
    {
        base.ISaveMethod();
        
    }

    public override void ILoadMethod()
    {
        base.ILoadMethod();
        
    }

    public override void IResetSave()
    {
        base.IResetSave();
        
    }

    internal override void ShowConfirmationPanel(int confirmType = -1)
    {
        base.ShowConfirmationPanel(confirmType);
        // Recorded before the panels are hidden below; otherwise both would read false.
        deltaShowingNormalPanel = NormalOptionsPanel.ShowPanel;
        deltaShowingMorePanel = MoreOptionsPanel.ShowPanel;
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

        if (MoreOptionsPanel.ShowPanel)
        {
            MoreOptionsPanel.ShowPanel = false;
        }
    }

    internal override void HideConfirmationPanel()
    {
        base.HideConfirmationPanel();
        
        if (deltaShowingNormalPanel)
        {
            NormalOptionsPanel.ShowPanel = true;
        }
        if (deltaShowingMorePanel)
        {
            MoreOptionsPanel.ShowPanel = true;
        }
    }

    private void OpeningMoreOptions()
    {
        NormalOptionsPanel.ShowPanel = false;
        MoreOptionsPanel.ShowPanel = true;
    }

    /// <summary>
    /// Swaps back to the normal panel directly; currentMenuPanel is not changed.
    /// </summary>
    internal void CloseMoreOptions()
    {
        NormalOptionsPanel.ShowPanel = true;
        MoreOptionsPanel.ShowPanel = false;
    }


    /// <summary>
    /// Example: with Normal recorded, showing MoreOptions hides the normal panel first, then shows
    /// more options and plays clip 51. Showing Language while MoreOptions is recorded hides more
    /// options through HidePanel and again in its own case.
    /// </summary>
    internal override void ShowPanel(MenuPanels menuPanel, bool hideOldPanel = true)
    {
        if (hideOldPanel) {
            if (currentMenuPanel != menuPanel) {
                HidePanel(currentMenuPanel);
            }
        }
        currentMenuPanel = menuPanel;
        switch (menuPanel)
        {
            case MenuPanels.Normal:
                NormalOptionsPanel.ShowPanel = true;
                break;
            case MenuPanels.MoreOptions:
                PlaySoundChild.PlayStaticSFXClip(51, true);
                MoreOptionsPanel.ShowPanel = true;
                break;
            case MenuPanels.Stats:
                ShowStatsPanel();
                PlaySoundChild.PlayStaticSFXClip(51, true);
                break;
            case MenuPanels.Language:
                ShowLanguagePanel();
                PlaySoundChild.PlayStaticSFXClip(51, true);
                MoreOptionsPanel.ShowPanel = false;
                break;
        }
    }

    /// <summary>
    /// Hiding Language re-shows the more-options panel. Normal, MoreOptions and Stats simply hide,
    /// and other values do nothing.
    /// </summary>
    internal override void HidePanel(MenuPanels menuPanel)
    {
        switch (menuPanel)
        {
            case MenuPanels.Normal:
                NormalOptionsPanel.ShowPanel = false;
                break;
            case MenuPanels.MoreOptions:
                MoreOptionsPanel.ShowPanel = false;
                break;
            case MenuPanels.Stats:
                HideStatsPanel();
                break;
            case MenuPanels.Language:
                HideLanguagePanel();
                MoreOptionsPanel.ShowPanel = true;
                break;
            default:
                break;
        }
    }

    protected override void MenuOpen()
    {
    }
}

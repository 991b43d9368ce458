// Builds GameScene's options GUI: GameGUI with its options button, error message and the menu prefabs
// that it instantiates under its menu parent.
using GenericUI;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class GameMenu
{
    public static GameGUI Build(GameObject cam)
    {
        GameObject gui = UI("GUI", null, typeof(GameGUI));
        GameGUI gameGUI = gui.GetComponent<GameGUI>();
        gameGUI.mode = WorldManager.WorldBtnMode.World;
        gameGUI.Set("camBlurAnim", cam.GetComponent<Animator>() ?? cam.AddComponent<Animator>());
        gameGUI.Set("OrientationControl", Make("Orientation", gui.transform, typeof(OrientationControl)).GetComponent<OrientationControl>());
        gameGUI.Set("menuChildParent", UI("MenuParent", gui.transform).transform);

        GameObject optionsObj = UI("OptionsButton", gui.transform, typeof(GenericUIPanel), typeof(OptionsButton));
        optionsObj.GetComponent<GenericUIPanel>().activations = new GenericUIBase[0];
        OptionsButton options = optionsObj.GetComponent<OptionsButton>();
        options.GenericUIButton = Button("Button", optionsObj.transform, "options");
        options.Set("IconSwitches", new[] { Icon("OpenIcon", options.GenericUIButton.transform), Icon("CloseIcon", options.GenericUIButton.transform) });
        gameGUI.Set("OptionsButton", options);

        ErrorMessageInstance error = UI("ErrorMessage", gui.transform, typeof(ErrorMessageInstance)).GetComponent<ErrorMessageInstance>();
        error.UIPanel = Panel("Panel", error.transform);
        error.textBox = UI("Text", error.UIPanel.transform, typeof(Text)).GetComponent<Text>();
        error.Set("OptionsButton", options);
        gameGUI.Set("ErrorMessageInstance", error);

        gameGUI.Set("menuDefault", DefaultMenu());
        Make("Vibrate", gui.transform, typeof(VibrateManager)).GetComponent<VibrateManager>().Set("_GameGUI", gameGUI);
        return gameGUI;
    }

    static IconSwitch Icon(string name, Transform parent)
    {
        return UI(name, parent, typeof(Image), typeof(IconSwitch)).GetComponent<IconSwitch>();
    }

    /// <summary>The touch and mouse menu (MenuContentDefault) as a prefab.</summary>
    static GameObject DefaultMenu()
    {
        GameObject root = Prefab("MenuDefault", typeof(RectTransform), typeof(GenericUIPanel), typeof(PanelElementAlpha), typeof(MenuContentDefault));
        root.GetComponent<GenericUIPanel>().defaultActiveState = false;
        root.GetComponent<PanelElementAlpha>().tweenSeconds = 0.5f;
        MenuContentDefault menu = root.GetComponent<MenuContentDefault>();
        Transform t = root.transform;

        menu.NormalOptionsPanel = Panel("Options", t);
        Transform options = menu.NormalOptionsPanel.transform;
        menu.worldBtn = Button("WorldButton", options, "menu_world");
        menu.restartBtn = Button("RestartButton", options, "menu_restart");
        menu.toggleMusic = Toggle("Music", options, "menu_music", true);
        menu.toggleSFX = Toggle("Sound", options, "menu_sound", true);
        menu.sliderHypnotic = UI("Hypnotic", options, typeof(Slider), typeof(GenericUISlider)).GetComponent<GenericUISlider>();
        menu.Set("MoreOptionsBtn", Button("MoreOptionsButton", options, "menu_more"));
        menu.QuitButton = Button("QuitButton", options, "menu_quit");

        menu.MoreOptionsPanel = Panel("MoreOptions", t);
        Transform more = menu.MoreOptionsPanel.transform;
        menu.hintToggle = Toggle("Hint", more, "menu_hint", true);
        menu.VibrateToggleControl = Toggle("Vibrate", more, "menu_vibrate", true).GetComponent<ToggleControl>();
        GenericUIToggle orientation = Toggle("Orientation", more, "menu_portrait", true);
        menu.Set("OrientationToggle", orientation).Set("OrientationTglControl", orientation.GetComponent<ToggleControl>());
        menu.deleteSaveBtn = Button("DeleteSaveButton", more, "menu_delete_save");
        menu.OpenStatsBtn = Button("StatsButton", more, "menu_stats");
        menu.OpenLanguageBtn = Button("LanguageButton", more, "menu_language");

        GenericUIPanel deleteConfirm = Panel("DeleteSaveConfirm", t);
        menu.Set("DeleteSaveConfirmPanel", deleteConfirm);
        Label("Question", deleteConfirm.transform, "menu_delete_question");
        menu.DeleteSaveConfirmBtn = Button("Confirm", deleteConfirm.transform, "menu_confirm");
        menu.DeleteSaveCancelBtn = Button("Cancel", deleteConfirm.transform, "menu_cancel");
        GenericUIPanel quitConfirm = Panel("QuitConfirm", t);
        menu.Set("QuitGameConfirmPanel", quitConfirm);
        Label("Question", quitConfirm.transform, "menu_quit_question");
        menu.QuitGameConfirmBtn = Button("Confirm", quitConfirm.transform, "menu_confirm");
        menu.QuitGameCancelBtn = Button("Cancel", quitConfirm.transform, "menu_cancel");

        menu._Stats = Stats(t);

        menu.LanguagePanel = Panel("Language", t);
        menu.LangToggles = new[] { Toggle("English", menu.LanguagePanel.transform, "language_english", true), Toggle("French", menu.LanguagePanel.transform, "language_french", false) };
        return root;
    }

    static StatsBase Stats(Transform parent)
    {
        GenericUIPanel panel = Panel("Stats", parent);
        StatsManager stats = panel.gameObject.AddComponent<StatsManager>();
        stats.UIPanel = panel;
        Transform t = panel.transform;
        stats.Set("totalGameProgressTxt", UI("Progress", t, typeof(Text)).GetComponent<Text>());
        stats.Set("totalGameProgressInage", UI("ProgressBar", t, typeof(Image)).GetComponent<Image>());
        stats.Set("worldsCompleteTxt", UI("WorldsComplete", t, typeof(Text)).GetComponent<Text>());
        stats.Set("levelsPlayedTxt", UI("LevelsPlayed", t, typeof(Text)).GetComponent<Text>());
        stats.Set("flowersCollectedTxt", UI("FlowersCollected", t, typeof(Text)).GetComponent<Text>());
        stats.Set("LeaderboardBtn", Button("LeaderboardButton", t, "menu_leaderboard"));
        stats.Set("AchievementBtn", Button("AchievementButton", t, "menu_achievements"));
        return stats;
    }
}

// Builds GameScene's options GUI: GameGUI with its options button, error message and the two menu prefabs
// that it instantiates under its menu parent: the touch and mouse menu (MenuContentDefault) and the
// gamepad menu (MenuContentConsole with its tabs and ControllerPanel pages), and the hypnotic beats that
// both menus' sliders turn up and down.
using System.Linq;
using Game_Control.Controller;
using GenericUI;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds two menu prefabs, a GameGUI that holds them, and the options button, error message,
/// hypnotic beats and vibration objects beside it. DefaultMenu and ConsoleMenu fill the same
/// MenuContentBase fields through shared helpers (Toggle rows, Orientation, Confirm, Languages,
/// Social, Stats, Slider), so either prefab gives GameGUI the same set of controls. The console
/// prefab adds ControllerPanel pages built by ControllerPage, each given one navigable column by
/// Rows. Build needs the camera and must create the prefabs before the GUI object; the returned
/// GameGUI is then joined to the map and board objects by GameScene.
/// </summary>
static class GameMenu
{
    /// <summary>
    /// The camera is passed in so GameGUI can drive its blur through the camera's Animator.
    /// </summary>
    public static GameGUI Build(GameObject cam)
    {
        // The prefabs are made first: Finish activates objects in the order made, and GameGUI's Awake
        // copies a prefab, so the prefab's children must already be active by then.
        GameObject menuDefault = DefaultMenu(), menuConsole = ConsoleMenu();
        GameObject gui = UI("GUI", null, typeof(GameGUI));
        GameGUI gameGUI = gui.GetComponent<GameGUI>();
        gameGUI.mode = WorldManager.WorldBtnMode.World;
        // GameScene adds an Animator to the camera before calling Build, so GetComponent normally
        // finds that one; AddComponent only runs if none is there.
        gameGUI.Set("camBlurAnim", cam.GetComponent<Animator>() ?? cam.AddComponent<Animator>());
        gameGUI.Set("OrientationControl", Make("Orientation", gui.transform, typeof(OrientationControl)).GetComponent<OrientationControl>());
        // This empty UI object is where GameGUI places the copy of whichever menu prefab it
        // instantiates.
        gameGUI.Set("menuChildParent", UI("MenuParent", gui.transform).transform);

        GameObject optionsObj = UI("OptionsButton", gui.transform, typeof(GenericUIPanel), typeof(OptionsButton));
        // An empty array rather than an unset field, so the panel has no listed elements to
        // activate.
        optionsObj.GetComponent<GenericUIPanel>().activations = new GenericUIBase[0];
        OptionsButton options = optionsObj.GetComponent<OptionsButton>();
        options.GenericUIButton = Button("Button", optionsObj.transform, "options");
        // The open icon is first and the close icon second, both on the button's own transform.
        options.Set("IconSwitches", new[] { Icon("OpenIcon", options.GenericUIButton.transform), Icon("CloseIcon", options.GenericUIButton.transform) });
        gameGUI.Set("OptionsButton", options);

        ErrorMessageInstance error = UI("ErrorMessage", gui.transform, typeof(ErrorMessageInstance)).GetComponent<ErrorMessageInstance>();
        error.UIPanel = Panel("Panel", error.transform);
        error.textBox = UI("Text", error.UIPanel.transform, typeof(Text)).GetComponent<Text>();
        // The error message keeps its own link to the same options button.
        error.Set("OptionsButton", options);
        gameGUI.Set("ErrorMessageInstance", error);

        // Stored as prefabs here; GameGUI makes the copies it shows.
        gameGUI.Set("menuDefault", menuDefault).Set("menuConsole", menuConsole);

        // The hypnotic beats: two looping ear sources whose volume both menus' sliders set.
        BinuralBeatsManager beats = Make("BinuralBeats", gui.transform, typeof(BinuralBeatsManager)).GetComponent<BinuralBeatsManager>();
        beats.Set("gameGUI", gameGUI).Set("rightEar", Ear("RightEar", beats.transform)).Set("leftEar", Ear("LeftEar", beats.transform));
        foreach (GameObject menu in new[] { menuDefault, menuConsole })
            menu.GetComponent<MenuContentBase>().sliderHypnotic.Slider.onValueChanged.AddPersistentListener(beats.SetVolume);
        Make("Vibrate", gui.transform, typeof(VibrateManager)).GetComponent<VibrateManager>().Set("_GameGUI", gameGUI);
        return gameGUI;
    }

    /// <summary>
    /// One looping ear source; the clip is named after the object, so "RightEar" plays
    /// "RightEarBeat", ten seconds long.
    /// </summary>
    static AudioSource Ear(string name, Transform parent)
    {
        AudioSource ear = Make(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        ear.clip = new AudioClip(name + "Beat", 10f);
        ear.loop = true;
        return ear;
    }

    static IconSwitch Icon(string name, Transform parent)
    {
        return UI(name, parent, typeof(Image), typeof(IconSwitch)).GetComponent<IconSwitch>();
    }

    /// <summary>
    /// Common root of both menus: a prefab that starts hidden, fades over half a second, and
    /// carries the content component and the OpenURL that the social buttons share.
    /// </summary>
    static GameObject MenuRoot(string name, System.Type content)
    {
        GameObject root = Prefab(name, typeof(RectTransform), typeof(GenericUIPanel), typeof(PanelElementAlpha), content, typeof(OpenURL));
        root.GetComponent<GenericUIPanel>().defaultActiveState = false;
        root.GetComponent<PanelElementAlpha>().tweenSeconds = 0.5f;
        return root;
    }

    /// <summary>The touch and mouse menu (MenuContentDefault) as a prefab.</summary>
    static GameObject DefaultMenu()
    {
        GameObject root = MenuRoot("MenuDefault", typeof(MenuContentDefault));
        MenuContentDefault menu = root.GetComponent<MenuContentDefault>();
        Transform t = root.transform;

        // The first panel holds the main controls; the More Options panel below holds the rest.
        menu.NormalOptionsPanel = Panel("Options", t);
        Transform options = menu.NormalOptionsPanel.transform;
        menu.worldBtn = Button("WorldButton", options, "menu_world");
        menu.restartBtn = Button("RestartButton", options, "menu_restart");
        menu.toggleMusic = Toggle("Music", options, "menu_music", true);
        menu.toggleSFX = Toggle("Sound", options, "menu_sound", true);
        menu.sliderHypnotic = Slider(options);
        menu.Set("MoreOptionsBtn", Button("MoreOptionsButton", options, "menu_more"));
        menu.QuitButton = Button("QuitButton", options, "menu_quit");

        menu.MoreOptionsPanel = Panel("MoreOptions", t);
        Transform more = menu.MoreOptionsPanel.transform;
        menu.hintToggle = Toggle("Hint", more, "menu_hint", true);
        menu.VibrateToggleControl = Toggle("Vibrate", more, "menu_vibrate", true).GetComponent<ToggleControl>();
        Orientation(menu, more);
        menu.deleteSaveBtn = Button("DeleteSaveButton", more, "menu_delete_save");
        menu.OpenStatsBtn = Button("StatsButton", more, "menu_stats");
        menu.OpenLanguageBtn = Button("LanguageButton", more, "menu_language");
        // The social buttons use the OpenURL on the prefab root, not one of their own.
        Social(more, root.GetComponent<OpenURL>());

        // These are plain GenericUIPanels, so Confirm gives them no navigation column.
        Confirm(menu, Panel("DeleteSaveConfirm", t), "DeleteSave", "menu_delete_question");
        Confirm(menu, Panel("QuitConfirm", t), "QuitGame", "menu_quit_question");
        // StatsManager is the stats type that also gets leaderboard and achievement buttons.
        menu._Stats = Stats(Panel("Stats", t), typeof(StatsManager));
        menu.LanguagePanel = Panel("Language", t);
        // LanguagePanel is set on the line above, which Languages needs before it reads its
        // transform.
        Languages(menu);
        return root;
    }

    /// <summary>The gamepad menu (MenuContentConsole) as a prefab: a row of tab toggles in the order
    /// MenuContentConsole pairs them with its pages (Stats, Options, Audio, Language, Credits), and one
    /// ControllerPanel_Tab page each, whose controls the dpad walks through as one column.</summary>
    static GameObject ConsoleMenu()
    {
        GameObject root = MenuRoot("MenuConsole", typeof(MenuContentConsole));
        MenuContentConsole menu = root.GetComponent<MenuContentConsole>();
        Transform t = root.transform;

        Transform tabs = UI("Tabs", t).transform;
        // The two arrays pair by index: tab 2 is named "Audio" and labelled with key "menu_audio".
        string[] names = { "Stats", "Options", "Audio", "Language", "Credits" }, keys = { "menu_stats", "options", "menu_audio", "menu_language", "menu_credits" };
        // In one ToggleGroup the tabs exclude each other; each starts off (the false argument).
        ToggleGroup tabGroup = tabs.gameObject.AddComponent<ToggleGroup>();
        menu.Set("tabToggles", names.Select((n, i) =>
        {
            GenericUIToggle tab = Toggle(n, tabs, keys[i], false);
            tab.GetComponent<UnityEngine.UI.Toggle>().group = tabGroup;
            return tab.GetComponent<ToggleControl>();
        }).ToArray());
        // The tab selector fades faster (0.1 s) than the pages (0.5 s).
        TabSelector tabSelector = Fading<TabSelector>("TabSelector", tabs, 0.1f);
        menu.Set("TabSelector", tabSelector).Set("tabSelectorObj", tabSelector.transform);
        Prompt("SelectPrompt", t, ControllerIcons.ControllerInputType.Throw_Select);
        Prompt("BackPrompt", t, ControllerIcons.ControllerInputType.Back);

        // StatsManagerController gets only the five progress fields, no leaderboard buttons.
        menu._Stats = Stats(Page("Stats", t, menu), typeof(StatsManagerController));

        ControllerPanel normal = Page("Options", t, menu);
        menu.NormalOptionsPanel = normal;
        Transform options = normal.transform;
        menu.hintToggle = Toggle("Hint", options, "menu_hint", true);
        GenericUIToggle orientation = Orientation(menu, options);
        menu.deleteSaveBtn = Button("DeleteSaveButton", options, "menu_delete_save");
        menu.QuitButton = Button("QuitButton", options, "menu_quit");
        menu.worldBtn = Button("WorldButton", options, "menu_world");
        menu.restartBtn = Button("RestartButton", options, "menu_restart");
        // The column lists the controls in the order they were made, which is the order the dpad
        // steps through.
        Rows(normal, menu.hintToggle, orientation, menu.deleteSaveBtn, menu.QuitButton, menu.worldBtn, menu.restartBtn);

        ControllerPanel audio = Page("Audio", t, menu);
        menu.Set("AudioPanel", audio);
        menu.toggleMusic = Toggle("Music", audio.transform, "menu_music", true);
        menu.toggleSFX = Toggle("Sound", audio.transform, "menu_sound", true);
        menu.sliderHypnotic = Slider(audio.transform);
        Rows(audio, menu.toggleMusic, menu.toggleSFX, menu.sliderHypnotic);

        menu.LanguagePanel = Page("Language", t, menu);
        // LanguagePanel is stored as a GenericUIPanel, so it is cast back to reach the
        // ControllerPanel that Page created; Languages both sets LangToggles and returns them for
        // the column.
        Rows((ControllerPanel)menu.LanguagePanel, Languages(menu));

        ControllerPanel credits = Page("Credits", t, menu);
        menu.Set("CreditsPanel", credits);
        // The credits column is just the social buttons.
        Rows(credits, Social(credits.transform, root.GetComponent<OpenURL>()));

        // Confirm pages are plain ControllerPanels, not tabs, so they get no MenuContentConsole
        // link.
        Confirm(menu, ControllerPage<ControllerPanel>("DeleteSaveConfirm", t), "DeleteSave", "menu_delete_question");
        Confirm(menu, ControllerPage<ControllerPanel>("QuitConfirm", t), "QuitGame", "menu_quit_question");
        return root;
    }

    /// <summary>
    /// A tab page is a controller page that also knows its MenuContentConsole.
    /// </summary>
    static ControllerPanel_Tab Page(string name, Transform parent, MenuContentConsole menu)
    {
        return ControllerPage<ControllerPanel_Tab>(name, parent).Set("MenuContentConsole", menu);
    }

    /// <summary>A panel of type T that fades in and out, hidden until a script shows it.</summary>
    static T Fading<T>(string name, Transform parent, float seconds) where T : GenericUIPanel
    {
        T panel = UI(name, parent, typeof(T), typeof(PanelElementAlpha)).GetComponent<T>();
        panel.defaultActiveState = false;
        // Same empty activations list as the options button.
        panel.activations = new GenericUIBase[0];
        panel.GetComponent<PanelElementAlpha>().tweenSeconds = seconds;
        return panel;
    }

    /// <summary>The icon and name of the control that does an action on the controller in use.</summary>
    static void Prompt(string name, Transform parent, ControllerIcons.ControllerInputType action)
    {
        // The same action is set on the icon and on its text, so both describe one input.
        GameObject icon = UI(name, parent, typeof(Image), typeof(SetControllerIcon));
        icon.GetComponent<SetControllerIcon>().ControllerInputType = action;
        Text text = UI("Text", icon.transform, typeof(Text), typeof(SetControllerText)).GetComponent<Text>();
        // The text component is also handed its own Text, which it writes the control's name into.
        text.GetComponent<SetControllerText>().Set("ControllerInputType", action).Set("controllerTxt", text);
    }

    /// <summary>A hidden page that a gamepad walks through, with its selector (a ControllerPanelSelector
    /// that the selection eases onto and that plays the select animation).</summary>
    static T ControllerPage<T>(string name, Transform parent) where T : ControllerPanel
    {
        // The page fades in half a second; its selector is a child that fades in a tenth of a
        // second.
        T page = Fading<T>(name, parent, 0.5f);
        ControllerPanelSelector selector = Fading<ControllerPanelSelector>("Selector", page.transform, 0.1f);
        selector.selectorAnimator = selector.gameObject.AddComponent<CustomAnimation>();
        // The page keeps the selector both as a transform to move and as a panel to show.
        page.Set("selector", selector.transform).Set("SelectorUI", selector);
        return page;
    }

    /// <summary>The page's controls as one column. The control under the selector shows at full alpha,
    /// the others dimmed, so a dump shows where the selection is.</summary>
    static void Rows(ControllerPanel page, params GenericInteractiveUI[] rows)
    {
        // Every row gets its own alpha element: 0.5 at rest, 1 under the selector, tweened in 0.1
        // s.
        foreach (GenericInteractiveUI row in rows)
        {
            InteractionElementAlpha hover = row.gameObject.AddComponent<InteractionElementAlpha>();
            hover.alpha_TweenDefault = hover.alpha_TweenOnHover = true;
            hover.alpha_Default = 0.5f;
            hover.alpha_OnHover = 1f;
            hover.tweenSeconds = 0.1f;
        }
        // Exactly one column per page, holding the rows in argument order; the first row given is
        // the top of the column.
        page.Set("selectionColumn", new[] { new ControllerPanel.SelectionColumn { rowUI = rows.ToList() } });
    }

    static GenericUISlider Slider(Transform parent)
    {
        GenericUISlider slider = UI("Hypnotic", parent, typeof(Slider), typeof(GenericUISlider)).GetComponent<GenericUISlider>();
        // A default Unity Slider spans 0 to 1, so 0.5 starts the hypnotic volume in the middle.
        slider.GetComponent<Slider>().value = 0.5f;
        return slider;
    }

    static GenericUIToggle Orientation(MenuContentBase menu, Transform parent)
    {
        // Starts on, labelled "menu_portrait"; both the toggle and its ToggleControl go into the
        // menu's fields.
        GenericUIToggle orientation = Toggle("Orientation", parent, "menu_portrait", true);
        menu.Set("OrientationToggle", orientation).Set("OrientationTglControl", orientation.GetComponent<ToggleControl>());
        return orientation;
    }

    /// <summary>A confirmation page: the question, then yes and no (the fields prefix + ConfirmPanel,
    /// ConfirmBtn and CancelBtn); a gamepad starts on no.</summary>
    static void Confirm(MenuContentBase menu, GenericUIPanel panel, string prefix, string question)
    {
        // Field names are built from the prefix, so "QuitGame" fills QuitGameConfirmPanel,
        // QuitGameConfirmBtn and QuitGameCancelBtn.
        menu.Set(prefix + "ConfirmPanel", panel);
        Label("Question", panel.transform, question);
        GenericUIButton yes = Button("Confirm", panel.transform, "menu_confirm"), no = Button("Cancel", panel.transform, "menu_cancel");
        menu.Set(prefix + "ConfirmBtn", yes).Set(prefix + "CancelBtn", no);
        // Only controller pages get a column, with Cancel listed before Confirm.
        if (panel is ControllerPanel page) Rows(page, no, yes);
    }

    static GenericUIToggle[] Languages(MenuContentBase menu)
    {
        // Needs menu.LanguagePanel already set; it stores the toggles on the menu and returns
        // them.
        return menu.LangToggles = LanguageToggles(menu.LanguagePanel.transform);
    }

    static GenericUIButton[] Social(Transform parent, OpenURL openURL)
    {
        // Each URL's index is cast to SocialButton.ButtonType, so the first three enum values must
        // follow this order.
        string[] urls = { "https://www.facebook.com/", "https://twitter.com/", "https://www.instagram.com/" };
        return urls.Select((url, i) =>
        {
            var type = (SocialButton.ButtonType)i;
            // The object is named after the enum value and its label key is that name lowercased
            // after "social_".
            GenericUIButton b = Button(type.ToString(), parent, "social_" + type.ToString().ToLowerInvariant());
            SocialButton social = b.gameObject.AddComponent<SocialButton>();
            social.type = type;
            social.webUrl = url;
            social.Set("openURL", openURL);
            return b;
        }).ToArray();
    }

    static StatsBase Stats(GenericUIPanel panel, System.Type type)
    {
        // The given type must derive from StatsBase, or this cast throws.
        StatsBase stats = (StatsBase)panel.gameObject.AddComponent(type);
        stats.UIPanel = panel;
        Transform t = panel.transform;
        // Fields are matched by name as strings, so each name must be spelled exactly as the stats
        // class spells it.
        stats.Set("totalGameProgressTxt", UI("Progress", t, typeof(Text)).GetComponent<Text>());
        stats.Set("totalGameProgressInage", UI("ProgressBar", t, typeof(Image)).GetComponent<Image>());
        stats.Set("worldsCompleteTxt", UI("WorldsComplete", t, typeof(Text)).GetComponent<Text>());
        stats.Set("levelsPlayedTxt", UI("LevelsPlayed", t, typeof(Text)).GetComponent<Text>());
        stats.Set("flowersCollectedTxt", UI("FlowersCollected", t, typeof(Text)).GetComponent<Text>());
        // Only the touch and mouse stats page gets the leaderboard and achievement buttons.
        if (stats is StatsManager)
            stats.Set("LeaderboardBtn", Button("LeaderboardButton", t, "menu_leaderboard")).Set("AchievementBtn", Button("AchievementButton", t, "menu_achievements"));
        return stats;
    }
}

// Builds the objects of the "Intro-Narrative" scene (build index 0): the application's controller, the
// loader, the first run's language choice and the intro. Art and sounds are placeholders.
using GenericUI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Build;

/// <summary>
/// The scene's objects are made in order, and each one is wired directly to the objects it uses,
/// all before Finish runs.
/// </summary>
static class IntroScene
{
    public static void Build()
    {
        // The camera carries a vignette image effect and a controller for it, whose maxVig is set
        // to 0.3.
        GameObject cam = Camera();
        cam.AddComponent<VignetteAndChromaticAberration>();
        cam.AddComponent<VignetteController>().maxVig = 0.3f;

        GameObject control = Make("GameControl", null, typeof(GameControl), typeof(LocalisationManager));
        // Two languages are offered, each with a resource path and a one-font array; the
        // LocalisationManager shares the GameControl object, which gets a reference to it through
        // Set.
        control.GetComponent<LocalisationManager>().allLangauges = new[]
        {
            new LocalisationManager.LanguagesStruct { language = Langs.English, path = "Languages/English", font = new[] { new Font("Regular") } },
            new LocalisationManager.LanguagesStruct { language = Langs.French, path = "Languages/French", font = new[] { new Font("Regular") } },
        };
        control.GetComponent<GameControl>().Set("_Localisation", control.GetComponent<LocalisationManager>());

        GameLoad load = Make("GameLoader", null, typeof(AudioSource), typeof(GameLoad)).GetComponent<GameLoad>();
        load._audio = load.GetComponent<AudioSource>();
        // The chained assignments give each fade in and out the same value: 0.5 for the loader's
        // fades and 1 for the ending's.
        load.fadeInTime = load.fadeOutTime = 0.5f;
        load.endingFadeInTime = load.endingFadeOutTime = 1f;
        load.tweenTimeFromAnimation = 2f;
        load.tweenTimeFromTap = 1f;
        load.defaultVol = 1f;
        load.start1 = new AudioClip("Intro", 60f);
        load.end1 = new AudioClip("Ending", 60f);
        // The loading panel holds a fill Image, which the loader keeps in fillImage, and a label
        // keyed "loading".
        load.UIPanel = Panel("LoadingPanel", load.transform);
        load.fillImage = UI("Fill", load.UIPanel.transform, typeof(Image)).GetComponent<Image>();
        Label("LoadingText", load.UIPanel.transform, "loading");

        OrientationControl orientation = Make("Orientation", null, typeof(OrientationControl)).GetComponent<OrientationControl>();

        // A single Animator on the canvas serves both NarrativeTimer and ClipEvents, so the clip's
        // timed events belong to the animator that the narrative plays.
        GameObject canvas = UI("Canvas", null, typeof(Animator), typeof(NarrativeTimer), typeof(ClipEvents));
        NarrativeTimer narrative = canvas.GetComponent<NarrativeTimer>();
        narrative.anim = canvas.GetComponent<Animator>();
        // The intro clip that "begin" starts: near its end it turns the music down, then it is complete.
        ClipEvents clip = canvas.GetComponent<ClipEvents>();
        clip.anim = narrative.anim;
        clip.trigger = "begin";
        clip.events = new[] { (16f, "TurnDownVolume"), (18f, "AnimationComplete") };
        narrative.orientation = orientation;
        // The wind sound has a source of its own under the canvas, set to volume 0.6.
        narrative.aWindSource = Make("Wind", canvas.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        narrative.aWindSource.volume = 0.6f;
        narrative.aWindSource.clip = new AudioClip("Wind", 30f);
        Label("Title", canvas.transform, "intro_title");
        narrative.LangUIPanel = Panel("LanguagePanel", canvas.transform);
        Label("ChooseLanguage", narrative.LangUIPanel.transform, "choose_language");
        narrative.langToggles = LanguageToggles(narrative.LangUIPanel.transform);
        // The continue button sits in its own panel under the canvas, not inside the language
        // panel, and its label is keyed "continue".
        narrative.LangUIContinueBtnPanel = Panel("ContinuePanel", canvas.transform);
        narrative.LangUIContinueBtn = UI("ContinueButton", narrative.LangUIContinueBtnPanel.transform, typeof(Button), typeof(GenericUIButton)).GetComponent<GenericUIButton>();
        Label("Text", narrative.LangUIContinueBtn.transform, "continue");

        // This is called last, once every object and reference of the scene is in place.
        Finish();
    }
}

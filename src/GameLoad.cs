/*
 * Keeps a single loader object across scenes that loads scenes asynchronously behind a fading
 * panel with a fill bar, fades narrative audio in and out, and runs a callback once a load ends.
 * Awake keeps the first instance with DontDestroyOnLoad and destroys later copies, and the static
 * entry points forward to that instance. When starting in build index 0 it loads GameScene 0.5 s
 * later and lets a tap, key or gamepad A press skip ahead. LoadScene refuses new loads while
 * LoadingINProgress is set, and volumeTween tracks the single audio fade so each new fade cancels
 * the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GenericUI;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class GameLoad : MonoBehaviour
{
    /// <summary>
    /// LoadScene starts a coroutine for main, end and mainFromEnd.
    /// </summary>
    public enum LoadSceneType
    {
        intro,
        main,
        end,
        mainFromEnd
    }
    /// <summary>
    /// The persistent instance; every static method dereferences it.
    /// </summary>
    static GameLoad gLoad;

    [SerializeField] public GenericUIPanel UIPanel;
    Animator _NarrativeAnim; // Last scene has this.
    
    [SerializeField] public AudioSource _audio;

    [SerializeField] public float fadeInTime;
    [SerializeField] public float fadeOutTime;
    [SerializeField] public float endingFadeInTime;
    [SerializeField] public float endingFadeOutTime;

    public static bool LoadingINProgress = false;

    public delegate void AfterLoad();

    /// <summary>
    /// Stored by LoadScene only when a non-null callback is passed, run once after the scene loads,
    /// then cleared.
    /// </summary>
    public System.Action _ActionsAfterLoad;

    /// <summary>
    /// LeanTween id of the running volume fade, kept so the next fade can cancel it first.
    /// </summary>
    int volumeTween;
    public float tweenTimeFromAnimation;
    public float tweenTimeFromTap;

    [SerializeField] public AudioClip start1;
    [SerializeField] public AudioClip end1;

    [SerializeField] public float defaultVol;

    /// <summary>
    /// SETUP, IF STARTING ON MENU, this is used when starting on Game scene
    /// </summary>
    private void Awake()
    {
        // ES2 is initialised before anything here can load or save.
        if (!ES2.initialised)
            ES2.Init();

        if (gLoad == null)
        {
            DontDestroyOnLoad(gameObject);
            gLoad = this;
            SceneManager.activeSceneChanged += SceneChanged;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    bool addedScene = false;

    /// <summary>
    /// Records the Canvas Animator of a narrative scene so a later load can stop it; entering
    /// End-Narrative also starts the ending music.
    /// </summary>
    void SceneChanged(Scene previousScene, Scene newScene)
    {
        string previousSceneName = previousScene.name;

        // newScene is the newly active scene. Both narrative scenes are expected to have an object
        // named "Canvas" with an Animator.
        if (newScene.name == "Intro-Narrative")
        {
            _NarrativeAnim = GameObject.Find("Canvas").GetComponent<Animator>();

        }

        else if (newScene.name == "End-Narrative")
        {
            if (previousSceneName != null)
            {
                PlayEndingAudio();
                _NarrativeAnim = GameObject.Find("Canvas").GetComponent<Animator>();
            }
        }
    }

    bool justWatched = false;

    /// <summary>
    /// Starts the ending clip from silence and fades it to defaultVol over 1.5 × tweenTimeFromTap;
    /// for example, 2 s gives a 3 s fade.
    /// </summary>
    void PlayEndingAudio()
    {
        LeanTween.cancel(volumeTween);
        _audio.volume = 0f;
        volumeTween = LeanTween.value(gameObject, 0f, defaultVol, tweenTimeFromTap*1.5f).setOnUpdate(AudioUpdate).id;
        _audio.clip = end1;
        _audio.Play();
    }

    private void OnDestroy()
    {
        if (addedScene)  
            SceneManager.activeSceneChanged -= SceneChanged;
    }

    int idTween;
    public Image fillImage;

    // Start is called before the first frame update
    void Start()
    {

        // Only when the active scene is build index 0 does it find the Canvas animator and
        // schedule MStart, by name, 0.5 s later.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            _NarrativeAnim = GameObject.Find("Canvas").GetComponent<Animator>();
            Invoke("MStart", 0.5f);
        }
    }

    internal void PlayIntroAudio()
    {
        _audio.clip = start1;
        _audio.Play();
    }

    void MStart()
    {
        gLoad.LoadScene("GameScene", LoadSceneType.main);
    }
    public void WatchedIntro()
    {
        justWatched = true;
    }

    /// <summary>
    /// Fades from the current volume to silence over tweenTimeFromAnimation, replacing any running
    /// fade.
    /// </summary>
    public void TurnDownVolume()
    {
        LeanTween.cancel(volumeTween);
        volumeTween = LeanTween.value(gameObject, _audio.volume, 0f, tweenTimeFromAnimation).setOnUpdate(AudioUpdate).id;
    }

    public static void LoadAScene(string sceneName, LoadSceneType scene, System.Action _afterLoad = null)
    {
        gLoad.LoadScene(sceneName, scene, _afterLoad);
    }

    /// <summary>
    /// Calls made while a load runs are dropped, callback included. A null callback leaves any
    /// previously stored one in place.
    /// </summary>
    void LoadScene(string sceneName, LoadSceneType scene, System.Action _afterLoad = null)
    {
        if (LoadingINProgress == false)
        {
            if (_afterLoad != null)
                _ActionsAfterLoad = _afterLoad;

            LoadingINProgress = true;
            if (scene == LoadSceneType.main)
            {
                StartCoroutine(LoadSceneIEnum(sceneName, 0));
            }
            else if (scene == LoadSceneType.end)
            {
                StartCoroutine(LoadSceneEndIEnum(sceneName, 2, scene));
            }
            else if (scene == LoadSceneType.mainFromEnd)
            {
                StartCoroutine(LoadSceneEndIEnum(sceneName, 1, scene));
            }
        }
    }

    internal static void VolumeChange()
    {
        gLoad.VolChange();
    }

    void VolChange()
    {
        // Fades to silence over 7 s, replacing the current volume tween.
        LeanTween.cancel(volumeTween);
        volumeTween = LeanTween.value(gameObject, _audio.volume, 0f, 7f).setOnUpdate(AudioUpdate).id;
    }

    /// <summary>
    /// Shows the panel and waits its fade-in (endingFadeInTime for end, fadeInTime otherwise)
    /// before starting the load. Each frame it tweens the fill toward progress + 0.1. Afterwards it
    /// hides the panel, fades the music out for mainFromEnd, runs the callback, and waits
    /// endingFadeOutTime before allowing another load.
    /// </summary>
    IEnumerator LoadSceneEndIEnum(string sceneName, int sceneIndex, LoadSceneType sceneType)
    {

        string current = SceneManager.GetActiveScene().name;

        fillImage.fillAmount = 0;
        UIPanel.ShowPanel = true;
        if(sceneType == LoadSceneType.end)
            yield return new WaitForSeconds(endingFadeInTime);
        else
            yield return new WaitForSeconds(fadeInTime);

        AsyncOperation asyncScene = SceneManager.LoadSceneAsync(sceneName);

        asyncScene.allowSceneActivation = false;



        float loadProgress = 0f;
        bool showingMenu = true;
        while (asyncScene.isDone == false)
        {

            loadProgress = asyncScene.progress;
            int increaseFill = LeanTween.value(fillImage.gameObject, fillImage.fillAmount, loadProgress + 0.1f, 0.2f).setOnUpdate(UpdateFill).id;

            if (asyncScene.progress < 0.9f)
            {
                asyncScene.allowSceneActivation = true;
            }


            yield return null;

        }
        if (showingMenu == true)
        {
            UIPanel.ShowPanel = false;
            

            yield return new WaitForSeconds(0.5f);
        }
        if (sceneType == LoadSceneType.mainFromEnd)
        {
            LeanTween.cancel(volumeTween);
            volumeTween = LeanTween.value(gameObject, _audio.volume, 0f, tweenTimeFromTap).setOnUpdate(AudioUpdate).setOnComplete(CompletedSound).id;
        }
        if (_ActionsAfterLoad != null)
        {
            _ActionsAfterLoad();
            yield return new WaitForSeconds(0.1f);
            _ActionsAfterLoad = null;
        }
        yield return new WaitForSeconds(endingFadeOutTime);
        LoadingINProgress = false;

    }

    /// <summary>
    /// Starts the load at once with activation held back, then waits for LocalisationManager.isNew
    /// to clear. The first press from any pointer, key or gamepad A shows the panel, waits
    /// fadeInTime and stops the narrative animator. Activation is allowed once progress reaches 0.9
    /// and there has been a press, WatchedIntro has been called, or the panel is showing.
    /// </summary>
    public IEnumerator LoadSceneIEnum(string sceneName, int sceneIndex)
    {

        string current = SceneManager.GetActiveScene().name;

        fillImage.fillAmount = 0;
        AsyncOperation asyncScene = SceneManager.LoadSceneAsync(sceneName);
        asyncScene.allowSceneActivation = false;

        while (LocalisationManager.isNew == true)
        {            
            yield return null;
        }

        int increaseFill = 0;

        float loadProgress = 0f;
        bool pressed = false;
        bool showingMenu = false;
        // showingMenu is still false here, so extrafill is 0.1.
        float extrafill = (showingMenu == true) ? 0.4f : 0.1f;

        bool anyKeyPressed = false;
        while (asyncScene.isDone == false)
        {
            Pointer pointerVariable = Pointer.current; // current touchscreen 
            Keyboard keyVariable = Keyboard.current; //  keyboard
            Gamepad gamepadVariable = Gamepad.current; // gamepade
            loadProgress = asyncScene.progress;
            // The previous fill tween is cancelled before a new 0.2 s one starts toward progress +
            // extrafill, so only one tween drives the bar.
            LeanTween.cancel(increaseFill);
            increaseFill = LeanTween.value(fillImage.gameObject, fillImage.fillAmount, loadProgress + extrafill, 0.2f).setOnUpdate(UpdateFill).id;
            if (pointerVariable != null)
            {
                if (pointerVariable.press.isPressed)
                {
                    anyKeyPressed = true;
                }
            }
            else
                Debug.Log("Pointer is null");

            if (gamepadVariable != null)
            {
                if (gamepadVariable.aButton.isPressed)
                {
                    anyKeyPressed = true;
                }
            }


            if (keyVariable != null)
                if (keyVariable.anyKey.isPressed)
                {
                    anyKeyPressed = true;
                }

            if (showingMenu == false & anyKeyPressed == true)
            {
                UIPanel.ShowPanel = true;
                showingMenu = true;
                yield return new WaitForSeconds(fadeInTime);

                if (this._NarrativeAnim != null)
                {
                    _NarrativeAnim.enabled = false;
                }
            }

            // Unity holds an async load's progress at 0.9 while allowSceneActivation is false, so
            // this is the point where the scene is ready to activate.
            if (asyncScene.progress >= 0.9f)
            {
                bool moveOn = false;
                if (anyKeyPressed == true)
                {
                    moveOn = true;
                    pressed = true;
                }

                else if (justWatched == true)
                {
                    moveOn = true;
                }

                else if (showingMenu == true)
                {
                    moveOn = true;
                }

                if (moveOn == true)
                {
                    asyncScene.allowSceneActivation = true;
                }
            }
            yield return null;
        }

        // Once loading finishes, the bar is filled to 1 and the music fades out over
        // tweenTimeFromTap; CompletedSound then stops the source.
        increaseFill = LeanTween.value(fillImage.gameObject, fillImage.fillAmount, 1f, 0.2f).setOnUpdate(UpdateFill).id;
        LeanTween.cancel(volumeTween);
        volumeTween = LeanTween.value(gameObject, _audio.volume, 0f, tweenTimeFromTap).setOnUpdate(AudioUpdate).setOnComplete(CompletedSound).id;
        if (showingMenu == true)
        {
            UIPanel.ShowPanel = false;

            yield return new WaitForSeconds(tweenTimeFromTap);
        }
        else if (pressed == true)
        {
            yield return new WaitForSeconds(tweenTimeFromTap);
        }

        // The callback runs after the new scene is active; it is cleared 0.1 s later, and
        // LoadingINProgress is released only after fadeOutTime.
        if (_ActionsAfterLoad != null)
        {
            _ActionsAfterLoad();
            yield return new WaitForSeconds(0.1f);
            _ActionsAfterLoad = null;
        }
        yield return new WaitForSeconds(fadeOutTime);

        LoadingINProgress = false;
    }

    /// <summary>
    /// Completion handler for the fade-outs, so the clip stops once it has reached silence.
    /// </summary>
    private void CompletedSound()
    {
        _audio.Stop();

    }
    void UpdateFill(float val)
    {
        fillImage.fillAmount = val;
    }

    void AudioUpdate(float val)
    {
        _audio.volume = val;
    }

    internal static void PlayEndingTheme()
    {
        gLoad.PlayEndingAudio();
    }
}

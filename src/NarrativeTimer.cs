/*
 * Drives the opening narrative. Once localisation is ready, a first-time player sees a language
 * panel while wind audio fades in. Turning on a language toggle changes the language and shows
 * Continue. Continue releases the wait a second later, and the wind then fades out. After that the
 * animation begins and the intro audio plays. AnimationComplete and TurnDownVolume pass on to the
 * game loader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GenericUI;


public class NarrativeTimer : MonoBehaviour {
    private GameLoad _GameLoad;

    public Animator anim;

    public GenericUIPanel LangUIPanel;
    public GenericUIPanel LangUIContinueBtnPanel;
    public GenericUIButton LangUIContinueBtn;
    /// <summary>
    /// Starts true so the wait loop is skipped; it is false only while the language panel waits for
    /// Continue.
    /// </summary>
    private bool firstTimeChosenComplete = true;
 

    public AudioSource aWindSource;
    public OrientationControl orientation;
    private float defaultVolume;
    public GenericUIToggle[] langToggles;

    private void Awake() {
        // Needs an object named GameLoader with a GameLoad component in the scene.
        _GameLoad = GameObject.Find("GameLoader").GetComponent<GameLoad>();
    }


    void Start() {
        orientation.MStart();
        defaultVolume = aWindSource.volume;
        // The wind starts silent and is later tweened up to its inspector volume.
        aWindSource.volume = 0f;

        LangUIContinueBtn.Btn.onClick.AddListener(ContinueSelected);
        LangUIContinueBtn.SetHidden(true);
        for (int i = 0; i < langToggles.Length; i++) {
            // A copy of i per pass so each listener sends its own index, not the final loop value.
            // Only the toggle switched on asks for its language, not the one the group switches off.
            int capI = i;
            langToggles[i].Toggle.onValueChanged.AddListener((val) => { if (val) ChangeLanguage(capI); });
        }

        StartCoroutine(StartAnimation());
    }


    IEnumerator StartAnimation() {
        while (!LocalisationManager.GetIsReady()) {
            yield return null;
        }

        if (LocalisationManager.isNew) {
            yield return new WaitForSeconds(1f);

            LangUIPanel.ShowPanel = true;
            firstTimeChosenComplete = false;

            aWindSource.Play();
            LeanTween.value(aWindSource.gameObject, aWindSource.volume, defaultVolume, 1f).setOnUpdate(VolumeUpdate);
            // The coroutine holds here until FirstTimeChosenInvoke runs, one second after Continue
            // is pressed.
            while (!firstTimeChosenComplete) {
                yield return null;
            }

            // Cancelling first stops the fade-in tween, which may still be running, from fighting
            // the fade-out over the same volume.
            LeanTween.cancel(aWindSource.gameObject);
            LeanTween.value(aWindSource.gameObject, aWindSource.volume, 0f, 4f).setOnUpdate(VolumeUpdate);
            LangUIPanel.ShowPanel = false;
            yield return new WaitForSeconds(1f);
        }

        anim.SetTrigger("begin");
        yield return new WaitForSeconds(1f);
        _GameLoad.PlayIntroAudio();
    }

    void VolumeUpdate(float volume) {
        aWindSource.volume = volume;
    }

    private void ChangeLanguage(int lang) {
        LocalisationManager.instance.ChangeLanguage((Langs) lang);
        LangUIContinueBtnPanel.ShowPanel = true;
        LangUIContinueBtn.SetHidden(false);
    }

    void FirstTimeChosenInvoke() {
        firstTimeChosenComplete = true;
    }

    public void ContinueSelected() {
        Invoke(nameof(FirstTimeChosenInvoke), 1f);
        LangUIContinueBtnPanel.ShowPanel = false;
        // With isNew cleared, a later run of StartAnimation skips the language panel.
        LocalisationManager.isNew = false;
    }

    public void AnimationComplete() {
        _GameLoad.WatchedIntro();
    }

    public void TurnDownVolume() {
        _GameLoad.TurnDownVolume();
        VignetteController.RemoveVig();
    }
}

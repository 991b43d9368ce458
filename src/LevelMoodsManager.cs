/*
 * Drives each world's visual mood and its ambient, effect and music audio. Awake schedules
 * WaitForInitialLoad for half a second later. That call starts the start sound and the ambient
 * clip if SFX is on, and sets hasStarted. OpenWorld hides the previous mood and shows the chosen
 * one. SetWorldLevelProgress records _worldNum, which the sound calls then use. LevelBegin and
 * LevelEnd set playingLevel, which decides whether the GUI toggles act on level music or on menu
 * ambience.
 */
using System.Collections;
using UnityEngine;

public class LevelMoodsManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by world number; SetPuchasedWorlds reads purchased[i] for every mood, so that array
    /// must be at least this long.
    /// </summary>
    [SerializeField]
    MoodBase[] moods;

    public PlaySoundChild AmbientSound;
    public PlaySoundChild GameSoundChild;
    public PlaySoundChild GameMusicChild;

    AudioClip worldClip;
    public string musicURL;
    public string[] worldClipsURL;
    /// <summary>
    /// Only SetWorldLevelProgress assigns this, so ambient and music calls use the world last
    /// passed there.
    /// </summary>
    private int _worldNum;

    private bool hasStarted = false;

    /// <summary>
    /// -1 means no music clip is loaded, so the first PlayMusic always loads and skips unloading.
    /// </summary>
    int previousClip = -1;

    public AudioSource aSource;

    public Material defaultMat;

    public bool worldStateChanging = false;

    /// <summary>
    /// -1 until the first OpenWorld finishes; afterwards it holds the shown world's index.
    /// </summary>
    int LastMood = -1;

    Coroutine musicPlaying;
    bool playingLevel = false;

    void Awake()
    {
        // Invoke finds the method by its string name, so renaming WaitForInitialLoad silently
        // stops this call.
        Invoke("WaitForInitialLoad", .5f); //placeholder time
    }

    void OnEnable()
    {
        // The handlers are attached through the GameGUI type, so they must be removed in OnDisable
        // or they keep firing for this object.
        GameGUI.MusicToggleChange += MusicToggle;
        GameGUI.SFXToggleChange += SFXToggle;
    }

    void OnDisable()
    {
        GameGUI.MusicToggleChange -= MusicToggle;
        GameGUI.SFXToggleChange -= SFXToggle;

    }

    private void WaitForInitialLoad()
    {
        if (GameGUI.SfxToggleOn)
            aSource.Play();

        if (GameGUI.SfxToggleOn)
            AmbientSound.PlayClip(_worldNum);

        hasStarted = true;
    }

    public void RemoveStartSFX()
    {
        if (aSource.isPlaying) //fade out and stop after x time
            LeanTween.value(gameObject, aSource.volume, 0, 1.5f).setOnUpdate(UpdateVolume).setOnComplete(VolChangeComplete);
    }

    void VolChangeComplete()
    {
        aSource.Stop();
    }

    void UpdateVolume(float volume)
    {
        aSource.volume = volume;
    }

    internal void MStart()
    {
        for (int i = 0; i < moods.Length; i++)
        {
            moods[i].MStart();
        }
    }

    internal void SetPuchasedWorlds(bool[] purchased, ref bool justPurchased)
    {
        for (int i = 0; i < moods.Length; i++)
        {
            moods[i].Purchased(purchased[i], ref justPurchased, ref defaultMat);
        }
    }

    /// <summary>
    /// Runs as a coroutine, so callers must start it with StartCoroutine; worldStateChanging stays
    /// true until it reaches its end.
    /// </summary>
    internal IEnumerator OpenWorld(int worldNum, bool fromWorldStart, bool purchased, bool unlocked)
    {
        worldStateChanging = true;

        GameSoundChild.PlayClip(2);

        if(hasStarted)
            AmbientSound.PlayAMBClip(worldNum, purchased);

        if(worldNum != LastMood && !fromWorldStart) //set the last one to hide
        {
            moods[LastMood].HideMushrooms();
            moods[LastMood].SetParticleEffects(false, false);

            // The previous mood's effects are turned off 0.3 seconds before its hidden animation
            // plays.
            yield return new WaitForSeconds(.3f);
            moods[LastMood]._Anim.Play("world-state-hidden");

        }

        moods[worldNum].transform.SetAsLastSibling();

        if(worldNum != LastMood)
        {
            moods[worldNum]._Anim.Play("world-state-in");

            if (moods[worldNum].HasParticle)
                yield return new WaitUntil(() => moods[worldNum].pS.gameObject.activeInHierarchy == true);

           moods[worldNum].SetParticleEffects(unlocked, true);
        }

        LastMood = worldNum;
        worldStateChanging = false;

    }

    internal void SetWorldLevelProgress(int levelProgress, int worldNum)
    {
        _worldNum = worldNum;

        // Eight levels span the animation, e.g. progress 4 gives 0.5 and progress 8 gives 1.0, the
        // clip's end.
        float normalizedTime = (float)levelProgress / 8;
        moods[worldNum]._WorldProgressAnim.Play("world-progress", 0, normalizedTime);
    }

    public void PlayWorldSound() //accessed through events
    {
        AmbientSound.PlayClip(_worldNum);
    }

    void StopAmbientSounds()
    {
        AmbientSound.PlayClip(9); //plays the stop clip
    }

    void MusicToggle(bool isOn)
    {
        if (isOn && playingLevel)
        {
            // Stops any running load so that two PlayMusic calls cannot both write worldClip.
            if (musicPlaying != null)
                StopCoroutine(musicPlaying); //force

            GameMusicChild.PlayOldSound();

            musicPlaying = StartCoroutine(PlayMusic(_worldNum));
        }
        else if(!isOn && playingLevel)
        {
            if (musicPlaying != null)
                StopCoroutine(musicPlaying); //force

            GameMusicChild.StopSound();
            GameMusicChild.PlayClip(2);

        }
    }

    void SFXToggle(bool isOn)
    {
        // SFX toggles change only menu ambience; inside a level they are ignored here.
        if (isOn && !playingLevel) //not playing
        {
            SoundController.Instance.ContinueAmbience();
            aSource.Play();
            PlayWorldSound();
        }
        else if(!isOn && !playingLevel)
        {
            aSource.Pause();
            AmbientSound.StopSound();
            StopAmbientSounds();
        }
    }

    IEnumerator PlayMusic(int worldNum)
    {
        AudioClip clipToUnload = null;

        // Loads only when the world changes; replaying the same world reuses the cached worldClip.
        if (worldNum != previousClip)
        {

            ResourceRequest request = Resources.LoadAsync(musicURL + worldClipsURL[worldNum]); //grab the file name of the world clip

            yield return request;
            // Keeps the old clip so it can be unloaded after the new one has started.
            clipToUnload = worldClip;
            worldClip = request.asset as AudioClip;

        }

        GameMusicChild.PlayCustomSoundClip(worldClip, PlaySoundChild._Type.CustomMusic, true);

        // previousClip >= 0 skips the first load, when clipToUnload is still null.
        if (worldNum != previousClip && previousClip >= 0)
        {
            Resources.UnloadAsset(clipToUnload);
        }

        previousClip = worldNum;
    }

    //these two are from the level trigger scripts
    public void LevelBegin()
    {
        // Music starts for the world last set by SetWorldLevelProgress, and menu ambience is
        // stopped.
        musicPlaying = StartCoroutine(PlayMusic(_worldNum));
        playingLevel = true;
        StopAmbientSounds();
    }

    public void LevelEnd()
    {
        playingLevel = false;
    }

    internal void RemoveAmbience()
    {
        StopAmbientSounds();
    }
}

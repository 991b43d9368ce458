/*
 * Plays three kinds of audio from one singleton: one-shot sound effects, music with crossfades and
 * ambience with crossfades. Players are AudioSources on child GameObjects, created on demand and
 * reused once idle; music players carry a low-pass filter and ambience players a high-pass filter.
 * Starting a track takes a free player, snapshots every playing player's volume and resets a
 * 0-to-1 timer, and Update then lerps the new player up and the others down, stopping the silent
 * ones. A non-looping track arms a return timer, so that near the clip's end Update fades back to
 * the remembered looping player. Music and ambience clips not yet loaded are loaded asynchronously
 * from Resources, and the play call is then repeated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. The static filter methods other than RemoveAllAmbienceHighPass need
    /// it set before they are called.
    /// </summary>
    static SoundController _instance;
    public static SoundController Instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// These inspector tables are indexed by the clip id passed to PlayNewSound and
    /// PlayNewAmbienceSound.
    /// </summary>
    public SFXSound[] SFXSounds;
    public MusicSound[] MusicClips;
    public AmbienceSound[] AmbienceClips;

    /// <summary>
    /// Index into AmbiencePlayers of the player being faded in or held. The value -1 means no
    /// ambience has started yet, and Update skips all ambience work in that case.
    /// </summary>
    int CurrentAmbience = -1;

    /// <summary>
    /// PlayNewSound checks SFX ids against this count.
    /// </summary>
    public int SFXCount = 1;
    public int MusicCount = 1;
    public int AmbienceBGCount = 1;

    /// <summary>
    /// Low-pass sweep range in Hz; the sweep runs from highest down to lowest and back, and new
    /// music players start at the highest value.
    /// </summary>
    float lowestLowPass = 1850f;
    float highestLowPass = 22000f;

    /// <summary>
    /// SetAmbienceHighPass sweeps the cutoff from the lowest to the highest value, and new ambience
    /// players start at the lowest value.
    /// </summary>
    float lowestHighPass = 10f;
    float highestHighPass = 500f;

    /// <summary>
    /// Each SetAmbienceHighPass(true) pushes the current ambience index so the matching false call
    /// lowers the filter on that same player, even if the current ambience has changed since.
    /// </summary>
    Stack<int> ambiencesStack = new Stack<int>();

    /// <summary>
    /// These three lists run in parallel: index i in each refers to the same player.
    /// FindFreeAmbiencePlayer grows all three together.
    /// </summary>
    List<AmbientAudioSourceStruct> AmbiencePlayers;
    /// <summary>
    /// The To list holds the unscaled target volume of each player. The From list holds the volume
    /// snapshot taken when a fade starts, which the lerp in Update begins from.
    /// </summary>
    List<float> AmbienceToVolumes, AmbienceFromVolumes;
    public bool ShowSFX, ShowMusic, ShowAmbienceBG;

    int CurrentMusic = -1;
    /// <summary>
    /// Index of the player a non-looping track hands back to when it ends, or -1 for none. Update
    /// never stops this player when it reaches zero volume, so it keeps its playback position and
    /// can fade back in.
    /// </summary>
    int ReturnAmbienceID = -1, ReturnMusicID = -1;

    /// <summary>
    /// Each timer runs from 0 to 1 across one fade. A value of 1 or more means no fade is in
    /// progress.
    /// </summary>
    float MusicTimer = 1, AmbienceTimer = 1;

    List<AudioSourceStruct> MusicPlayers;
    List<float> MusicToVolumes, MusicFromVolumes;
    /// <summary>
    /// Fade lengths in seconds. Update divides deltaTime by them.
    /// </summary>
    float CurrentFade, CurrentAmbienceFade;
    bool ReturnMusicBack, ReturnAmbienceBack;
    /// <summary>
    /// For a non-looping track, the return timer counts seconds since the track started. The return
    /// fires at ReturnTime, which is the clip length minus ReturnFade, clamped at 0.
    /// </summary>
    float ReturnFade, ReturnAmbienceFade, ReturnMusicTimer, ReturnAmbienceTimer;
    float ReturnTime, ReturnAmbienceTime;
    /// <summary>
    /// The clip most recently started on each channel. A repeat request for the same clip is
    /// compared against it and skipped.
    /// </summary>
    AudioClip LastTrack, LastAmbienceTrack;
    List<AudioSource> SFXPlayers;

    internal static string MusicUrl = "SFX/Music/fact3";

    /// <summary>
    /// Enables the low-pass filter on every existing music player and tweens the cutoff from 22000
    /// Hz down to 1850 Hz over 2.2 s. The ping-pong then brings it back up, after which
    /// UpdateLowPassComplete switches the filters off again.
    /// </summary>
    internal static void SetMusicLowPass() {//set music players low pass active
        if (_instance.MusicPlayers != null) {
            for (int i = 0; i < _instance.MusicPlayers.Count; i++) {
                _instance.MusicPlayers[i].lowPass.enabled = true;
            }
            LeanTween.value(_instance.gameObject, _instance.highestLowPass, _instance.lowestLowPass, 2.2f
              ).setOnUpdate(_instance.UpdateLowPassChange
              ).setLoopPingPong(1).setEase(LeanTweenType.easeInOutSine
              ).setOnComplete(_instance.UpdateLowPassComplete);
        }
    }

    /// <summary>
    /// When apply is true, the current ambience index must be valid, since it is used to pick the
    /// filter. The cutoff is swept from 10 Hz to 500 Hz over 1.2 s.
    /// </summary>
    internal static void SetAmbienceHighPass(bool apply) {//set ambient players high pass active
        if (_instance.AmbiencePlayers != null) {
            if (apply) {
                _instance.ambiencesStack.Push(_instance.CurrentAmbience);

                LeanTween.value(_instance.gameObject, _instance.lowestHighPass, _instance.highestHighPass, 1.2f).setOnUpdate(_instance.UpdateHighPassChange, _instance.AmbiencePlayers[_instance.CurrentAmbience].highPass);
            }
            else {
                // A false call with an empty stack does nothing, so extra false calls have no
                // effect.
                int ambienceIndex = 0;
                if (_instance.ambiencesStack.Count > 0) {
                    ambienceIndex = _instance.ambiencesStack.Pop();
                    LeanTween.value(_instance.gameObject, _instance.highestHighPass, _instance.lowestHighPass, 1.2f).setOnUpdate(_instance.UpdateHighPassChange, _instance.AmbiencePlayers[ambienceIndex].highPass);
                }
            }
        }
    }

    /// <summary>
    /// Empties the stack, so pending false calls become no-ops. It then tweens every ambience
    /// player's cutoff from its current value down to 10 Hz. The null-instance check lets this run
    /// when no controller exists.
    /// </summary>
    public static void RemoveAllAmbienceHighPass() {
        if (_instance == null) return;

        if (_instance.AmbiencePlayers != null) {
            _instance.ambiencesStack.Clear();
            for (int i = 0; i < _instance.AmbiencePlayers.Count; i++) {
                LeanTween.value(_instance.gameObject, _instance.AmbiencePlayers[i].highPass.cutoffFrequency, _instance.lowestHighPass, 1.2f).setOnUpdate(_instance.UpdateHighPassChange, _instance.AmbiencePlayers[i].highPass);
            }
        }
    }

    /// <summary>
    /// Receives the tweened cutoff each frame and writes it to every music player, so all of them
    /// sweep in unison.
    /// </summary>
    void UpdateLowPassChange(float val) {
        if (_instance.MusicPlayers != null) {
            for (int i = 0; i < MusicPlayers.Count; i++) {
                MusicPlayers[i].lowPass.cutoffFrequency = val;
            }
        }
    }

    /// <summary>
    /// Runs once the ping-pong has returned the cutoff to 22000 Hz.
    /// </summary>
    void UpdateLowPassComplete() {
        if (_instance.MusicPlayers != null) {
            for (int i = 0; i < MusicPlayers.Count; i++) {
                MusicPlayers[i].lowPass.enabled = false;
            }
        }
    }

    /// <summary>
    /// The filter arrives as the tween's onUpdate argument, so this one callback can drive any
    /// ambience player's filter.
    /// </summary>
    void UpdateHighPassChange(float val, object filter) {
        (filter as AudioHighPassFilter).cutoffFrequency = val;
    }

    #region CarryOver/OLD
    /// <summary>
    /// PitchRange gives the bounds of a random pitch chosen on each play; the default (1,1) gives a
    /// fixed pitch of 1.
    /// </summary>
    [System.Serializable]
    public class SFXSound : AudioBase
    {
        public string Name;
        public AudioClip SoundClip;
        public bool ShowSFX = false;
        public float Volume = 0.5f;
        public Vector2 PitchRange = new Vector2(1, 1);
    }

    [System.Serializable]
    public class AudioBase
    {
        public int clipID;
    }

    /// <summary>
    /// clipAvailable only reports whether a clip is already held and does not load anything.
    /// Reading SoundClip loads one synchronously. The play methods check clipAvailable first so
    /// they can load asynchronously instead.
    /// </summary>
    [System.Serializable]
    public class AudioLoadClass : AudioBase {
        protected AudioClip soundClip;
        public string audioResourceURL;
        internal bool clipAvailable {
            get {
                if (soundClip != null)
                    return true;
                return false;
            }
        }
        public AudioClip SoundClip {            
            get {
                // The result is cached. If the path does not resolve to an AudioClip, the field
                // stays null and the next read tries to load again.
                if (soundClip == null) {
                    Debug.Log("CheckLoads");
                    soundClip = Resources.Load(audioResourceURL) as AudioClip;}
                return soundClip;
            }
        }
        /// <summary>
        /// The load coroutines use this to store the asynchronously loaded clip.
        /// </summary>
        internal void SetAudioClip(AudioClip audioClip) {
            soundClip = audioClip;
        }
    }

    /// <summary>
    /// FadeTime is the crossfade-in length. When Loop is false, ReturnFadeTime is both how long
    /// before the clip ends the fade back starts and how long that fade lasts.
    /// </summary>
    [System.Serializable]
    public class MusicSound : AudioLoadClass
    {
        public string Name;
        public bool ShowMusic = false;
        public float Volume = 0.5f;
        public float Pitch = 1;
        public bool Loop = true;
        public float FadeTime = 0.5f;
        public float ReturnFadeTime = 0.5f;
    }

    [System.Serializable]
    public class AmbienceSound : AudioLoadClass {
        public string Name;
        public bool ShowAmbienceBG = false;
        public float Volume = 0.5f;
        public float Pitch = 1;
        public bool Loop = true;
        public float FadeTime = 0.5f;
        public float ReturnFadeTime = 0.5f;
    }

    struct AmbientAudioSourceStruct
    {
        public AudioSource source;
        public AudioHighPassFilter highPass;
    }

    struct AudioSourceStruct
    {
        public AudioSource source;
        public AudioLowPassFilter lowPass;
    }

    // Use this for initialization
    void Awake()
    {
        // The first instance becomes the singleton. Any later copy destroys its whole GameObject.
        if (_instance == null)
            _instance = this;
        else {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// With no remembered player, players faded out to zero are stopped, and a later non-looping
    /// track has no player to return to.
    /// </summary>
    internal void RemoveOldSound() {
        ReturnMusicID = -1;
    }

    internal void RemoveOldAmbienceSound() {
        ReturnAmbienceID = -1;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing of the music moves while no music has started; the ambience below still fades.
        if (CurrentMusic != -1 && MusicTimer < 1)
        {
            // Example: a 0.5 s fade at 60 fps adds 1/30 per frame, so the fade finishes after
            // about 30 frames. A fade of 0 gives infinity, and because Mathf.Lerp clamps t, the
            // switch is instant.
            MusicTimer += Time.deltaTime / CurrentFade;
            for (int i = 0; i < MusicPlayers.Count; i++)
            {
                if (MusicPlayers[i].source.isPlaying)//check if playing
                {
                    // Every other playing player fades from its snapshot to 0, while the current
                    // player fades from its snapshot to its target.
                    if (i != CurrentMusic)
                    {
                        MusicPlayers[i].source.volume = MusicVol(Mathf.Lerp(MusicFromVolumes[i], 0, MusicTimer));
                        if (MusicPlayers[i].source.volume <= 0 && i != ReturnMusicID)
                        {
                            MusicPlayers[i].source.Stop();
                        }
                    }
                    else
                        MusicPlayers[i].source.volume = MusicVol(Mathf.Lerp(MusicFromVolumes[i], MusicToVolumes[i], MusicTimer));
                }
            }
        }
        else if (CurrentMusic != -1) MusicPlayers[CurrentMusic].source.volume = MusicVol(MusicToVolumes[CurrentMusic]);

        // Example: a 10 s non-looping clip with ReturnFadeTime 0.5 starts its fade back at 9.5 s.
        if (ReturnMusicBack)
        {
            ReturnMusicTimer += Time.deltaTime;
            if (ReturnMusicTimer >= ReturnTime)
            {
                ReturnMusicBack = false;
                MusicTimer = 0;
                CurrentFade = ReturnFade;
                // With no remembered player, only the timer and fade length are reset.
                if (ReturnMusicID > -1)
                {
                    CurrentMusic = ReturnMusicID;
                    LastTrack = MusicPlayers[CurrentMusic].source.clip;
                    // The new snapshot lets the returning player rise from the near-silent volume
                    // it held.
                    SetMusicFromValues();
                }
            }
        }

        // Returning here skips all ambience fades and ambience returns until an ambience has
        // started.
        if (CurrentAmbience == -1) return;
        if (AmbienceTimer < 1) {
            // This follows the same timing as the music fade above.
            AmbienceTimer += Time.deltaTime / CurrentAmbienceFade;
            for (int i = 0; i < AmbiencePlayers.Count; i++) {
                if (AmbiencePlayers[i].source.isPlaying)//check if playing
                {
                    if (i != CurrentAmbience) {
                        AmbiencePlayers[i].source.volume = AmbienceVol(Mathf.Lerp(AmbienceFromVolumes[i], 0, AmbienceTimer));
                        if (AmbiencePlayers[i].source.volume <= 0 && i != ReturnAmbienceID) {
                            AmbiencePlayers[i].source.Stop();
                        }
                    }
                    else
                        AmbiencePlayers[i].source.volume = AmbienceVol(Mathf.Lerp(AmbienceFromVolumes[i], AmbienceToVolumes[i], AmbienceTimer));
                }
            }
        }
        else AmbiencePlayers[CurrentAmbience].source.volume = AmbienceVol(AmbienceToVolumes[CurrentAmbience]);

        if (ReturnAmbienceBack) {
            ReturnAmbienceTimer += Time.deltaTime;
            if (ReturnAmbienceTimer >= ReturnAmbienceTime) {
                ReturnAmbienceBack = false;
                AmbienceTimer = 0;
                CurrentAmbienceFade = ReturnAmbienceFade;
                if (ReturnAmbienceID > -1) {
                    CurrentAmbience = ReturnAmbienceID;
                    LastAmbienceTrack = AmbiencePlayers[CurrentAmbience].source.clip;
                    SetAmbienceFromValues();
                }
            }
        }
    }

    /// <summary>
    /// Pauses every music player. PlayOldSound resumes them.
    /// </summary>
    public void StopSound(bool _IsMusic, int _SoundClip, bool _SkipCheck = false)
    {        
        if (MusicPlayers == null) return;
        for (int i = 0; i < MusicPlayers.Count; i++) {
                MusicPlayers[i].source.Pause();
        }
    }

    /// <summary>
    /// Calls Play on each music player. This resumes paused players and also starts stopped players
    /// that still hold a clip.
    /// </summary>
    public void PlayOldSound() {
        if (MusicPlayers == null) return;
        for (int i = 0; i < MusicPlayers.Count; i++) {
                MusicPlayers[i].source.Play();
        }
    }

    /// <summary>
    /// Pauses every ambience player; ContinueAmbience resumes them.
    /// </summary>
    public void StopAmbientSound(int _SoundClip, bool _SkipCheck = false) {
        if (AmbiencePlayers != null) {
            for (int i = 0; i < AmbiencePlayers.Count; i++) {
                    AmbiencePlayers[i].source.Pause();
            }
        }
    }

    public void ContinueAmbience() {
        if (AmbiencePlayers != null) {
            for (int i = 0; i < AmbiencePlayers.Count; i++) {
                AmbiencePlayers[i].source.Play();
            }
        }
    }

    /// <summary>
    /// An out-of-range id returns silently. When purchased is false, the high-pass sweep is applied
    /// to the ambience that ends up current.
    /// </summary>
    public void PlayNewAmbienceSound(int _SoundClip, bool _SkipCheck = false, bool SetToRemember = true, bool purchased = true) {
        if (_SoundClip <= -1) return;
        if (_SoundClip >= AmbienceClips.Length) return;

        // The coroutine loads the clip and then calls this method again with the same arguments.
        // At that point clipAvailable is true if the load produced a clip.
        if (!AmbienceClips[_SoundClip].clipAvailable) {
            StartCoroutine(LoadSoundClip(AmbienceClips[_SoundClip], _SoundClip, _SkipCheck, SetToRemember, PlayNewAmbienceSound, purchased));
            return;
        }

        // A non-null LastAmbienceTrack means an ambience has started, so CurrentAmbience is a
        // valid index here. If the same clip at the same pitch is requested, it is not restarted.
        if (AmbienceClips[_SoundClip].SoundClip != null && LastAmbienceTrack != null)
            if (!_SkipCheck && AmbienceClips[_SoundClip].SoundClip == LastAmbienceTrack && AmbienceClips[_SoundClip].Pitch == AmbiencePlayers[CurrentAmbience].source.pitch)
            {
                if (!purchased) SetAmbienceHighPass(true);
                return;
            }

        AudioClip newClip = AmbienceClips[_SoundClip].SoundClip;

        // The chosen player starts at volume 0, and Update fades it up.
        int NewPlayer = FindFreeAmbiencePlayer();

        AmbiencePlayers[NewPlayer].source.Stop();
        AmbiencePlayers[NewPlayer].source.clip = newClip;
        AmbiencePlayers[NewPlayer].source.volume = 0;

        // The stored target is unscaled; AmbienceVol applies the global volume in Update.
        AmbienceToVolumes[NewPlayer] =
            AmbienceClips[_SoundClip].Volume;
        AmbiencePlayers[NewPlayer].source.pitch = AmbienceClips[_SoundClip].Pitch;
        AmbiencePlayers[NewPlayer].source.loop = AmbienceClips[_SoundClip].Loop;

        AmbiencePlayers[NewPlayer].source.Play();

        CurrentAmbience = NewPlayer;
        CurrentAmbienceFade = AmbienceClips[_SoundClip].FadeTime;

        // Only a negative fade is clamped. A fade of 0 is kept and makes Update finish the fade in
        // one frame.
        CurrentAmbienceFade = CurrentAmbienceFade < 0 ? 0.001f : CurrentAmbienceFade;

        LastAmbienceTrack = newClip;
        ReturnAmbienceBack = false;
        // Example: a 3 s non-looping clip with a 0.5 s return fade hands back at 2.5 s. A looping
        // clip becomes the return target only when SetToRemember is true.
        if (!AmbienceClips[_SoundClip].Loop && AmbienceClips[_SoundClip].SoundClip != null)
        {
            ReturnAmbienceBack = true;
            ReturnAmbienceTimer = 0;
            ReturnAmbienceFade = AmbienceClips[_SoundClip].ReturnFadeTime;

            ReturnAmbienceTime = newClip.length - ReturnAmbienceFade;
            ReturnAmbienceTime = ReturnAmbienceTime < 0 ? 0 : ReturnAmbienceTime;
        }
        else if (SetToRemember)
            ReturnAmbienceID = NewPlayer;

        // The snapshot must be taken before the timer resets, so that every playing player fades
        // from the volume it has right now, including one still mid-fade. The new player's
        // snapshot is 0.
        SetAmbienceFromValues();
        AmbienceTimer = 0;
        if (!purchased) SetAmbienceHighPass(true);
    }

    /// <summary>
    /// Loads the clip asynchronously, stores it on the entry and calls the play method back with
    /// the original arguments. The music version below differs only in the shape of its callback.
    /// </summary>
    IEnumerator LoadSoundClip(AudioLoadClass audioLoadClass, int soundClip, bool skipCheck, bool setToRemember, System.Action<int, bool, bool, bool> playNewAmbienceSound, bool purchased) {
        ResourceRequest request = Resources.LoadAsync(audioLoadClass.audioResourceURL);
        yield return request;
        audioLoadClass.SetAudioClip(request.asset as AudioClip);
        playNewAmbienceSound(soundClip, skipCheck, setToRemember, purchased);
    }

    IEnumerator LoadMusicSoundClip(AudioLoadClass audioLoadClass, int soundClip, bool skipCheck, bool setToRemember, 
        System.Action<bool, int, bool, bool> playNewMusicSound, bool isMusic)
    {
        ResourceRequest request = Resources.LoadAsync(audioLoadClass.audioResourceURL);
        yield return request;
        audioLoadClass.SetAudioClip(request.asset as AudioClip);
        playNewMusicSound(isMusic, soundClip, skipCheck, setToRemember);
    }

    /// <summary>
    /// The music branch mirrors PlayNewAmbienceSound. The SFX branch plays at once on an idle or
    /// new player, with no fade.
    /// </summary>
    public void PlayNewSound(bool _IsMusic, int _SoundClip, bool _SkipCheck = false, bool SetToRemember = true)
    {
        if (_SoundClip <= -1) return;

        if (_IsMusic)
        {
            // Music id 13 returns without playing anything.
            if (_SoundClip == 13) return;
            if (_SoundClip >= MusicClips.Length)
            {
                Debug.LogError("Music id not found"); return;
            }

            if (!MusicClips[_SoundClip].clipAvailable)
            {
                StartCoroutine(LoadMusicSoundClip(MusicClips[_SoundClip], _SoundClip, _SkipCheck, SetToRemember, PlayNewSound, _IsMusic));
                return;
            }

            // A non-null LastTrack implies CurrentMusic is valid. The same clip at the same pitch
            // is not restarted unless _SkipCheck is true.
            if (MusicClips[_SoundClip].SoundClip != null && LastTrack != null)
                if (!_SkipCheck && MusicClips[_SoundClip].SoundClip == LastTrack && MusicClips[_SoundClip].Pitch == MusicPlayers[CurrentMusic].source.pitch) return;

            AudioClip newClip = MusicClips[_SoundClip].SoundClip;
            
            int NewPlayer = FindFreePlayer(_IsMusic);

            MusicPlayers[NewPlayer].source.Stop();
            MusicPlayers[NewPlayer].source.clip = newClip;
            MusicPlayers[NewPlayer].source.volume = 0;

            MusicToVolumes[NewPlayer] =
                MusicClips[_SoundClip].Volume;
            MusicPlayers[NewPlayer].source.pitch = MusicClips[_SoundClip].Pitch;
            MusicPlayers[NewPlayer].source.loop = MusicClips[_SoundClip].Loop;

            MusicPlayers[NewPlayer].source.Play();

            CurrentMusic = NewPlayer;
            CurrentFade = MusicClips[_SoundClip].FadeTime;

            CurrentFade = CurrentFade < 0 ? 0.001f : CurrentFade;

            LastTrack = newClip;
            ReturnMusicBack = false;
            if (!MusicClips[_SoundClip].Loop && MusicClips[_SoundClip].SoundClip != null)
            {
                ReturnMusicBack = true;
                ReturnMusicTimer = 0;
                ReturnFade = MusicClips[_SoundClip].ReturnFadeTime;

                ReturnTime = newClip.length - ReturnFade;
                ReturnTime = ReturnTime < 0 ? 0 : ReturnTime;
            }
            else
            {
                // A non-looping track leaves ReturnMusicID as it was, so the track fades back to
                // the earlier looping one.
                if(SetToRemember)
                    ReturnMusicID = NewPlayer;
            }

            SetMusicFromValues();
            MusicTimer = 0;
        }
        else
        {
            if (_SoundClip >= SFXCount)
            {
                Debug.LogError("SFX id not found"); return;
            }

            int NewPlayer = FindFreePlayer(_IsMusic);

            SFXPlayers[NewPlayer].Stop();
            SFXPlayers[NewPlayer].clip = SFXSounds[_SoundClip].SoundClip;
            // The global SFX volume is applied only at start, so later changes do not affect
            // sounds already playing.
            SFXPlayers[NewPlayer].volume = SFXVol(SFXSounds[_SoundClip].Volume);
            // The pitch is chosen at random between PitchRange.x and PitchRange.y.
            SFXPlayers[NewPlayer].pitch = UnityEngine.Random.Range(SFXSounds[_SoundClip].PitchRange.x, SFXSounds[_SoundClip].PitchRange.y);

            SFXPlayers[NewPlayer].Play();
        }
    }
    
    /// <summary>
    /// Plays a clip that is not in the tables. The repeat check compares only the clip, not the
    /// pitch, and a looping clip always becomes the return target. The default fade of 0 switches
    /// instantly.
    /// </summary>
    public void PlayCustomSound(bool _IsMusic, AudioClip _SoundClip, float _Volume, float _Pitch, bool _Loop, float _Fade = 0, float _RFade = 0) {
        if (_IsMusic)
        {
            if (_SoundClip == LastTrack) return;
            AudioClip newClip = _SoundClip;

            int NewPlayer = FindFreePlayer(_IsMusic);

            MusicPlayers[NewPlayer].source.Stop();
            MusicPlayers[NewPlayer].source.clip = newClip;
            MusicPlayers[NewPlayer].source.volume = 0;

            MusicToVolumes[NewPlayer] =
                _Volume;
            MusicPlayers[NewPlayer].source.pitch = _Pitch;
            MusicPlayers[NewPlayer].source.loop = _Loop;

            MusicPlayers[NewPlayer].source.Play();

            CurrentMusic = NewPlayer;
            CurrentFade = _Fade;
            CurrentFade = CurrentFade < 0 ? 0.001f : CurrentFade;

            LastTrack = newClip;
            ReturnMusicBack = false;
            if (!_Loop)
            {
                ReturnMusicBack = true;
                ReturnMusicTimer = 0;
                ReturnFade = _RFade;

                ReturnTime = newClip.length - ReturnFade;
                ReturnTime = ReturnTime < 0 ? 0 : ReturnTime;
            }
            else
            {
                ReturnMusicID = NewPlayer;
            }

            SetMusicFromValues();
            MusicTimer = 0;
        }
        else
        {
            int NewPlayer = FindFreePlayer(_IsMusic);

            SFXPlayers[NewPlayer].Stop();
            SFXPlayers[NewPlayer].clip = _SoundClip;
            SFXPlayers[NewPlayer].volume = SFXVol(_Volume);
            SFXPlayers[NewPlayer].pitch = _Pitch;

            SFXPlayers[NewPlayer].Play();
        }
    }

    /// <summary>
    /// Returns the first player that is not playing, or creates one. A paused AudioSource reports
    /// isPlaying as false, so players paused by StopSound can be taken. Creating the lists here on
    /// first use is why the other methods check them for null.
    /// </summary>
    int FindFreePlayer(bool _MusicPlayer) {
        int NewPlayer = -1;
        if (_MusicPlayer)
        {
            if (MusicPlayers == null)
            {
                MusicPlayers = new List<AudioSourceStruct>();
                MusicToVolumes = new List<float>();
                MusicFromVolumes = new List<float>();
            }
            for (int i = 0; i < MusicPlayers.Count; i++)
            {
                if (!MusicPlayers[i].source.isPlaying)
                {
                    NewPlayer = i;
                    break;
                }
            }
            if (NewPlayer == -1)
            {
                GameObject MusicPlayer = new GameObject();
                MusicPlayer.transform.SetParent(transform);
                MusicPlayer.name = "Music";
                AudioSourceStruct newPlayer = new AudioSourceStruct();
                AudioSource newSource = MusicPlayer.AddComponent<AudioSource>();

                AudioLowPassFilter lowpassfilter = MusicPlayer.AddComponent<AudioLowPassFilter>();
                lowpassfilter.lowpassResonanceQ = 2.0f;
                // A new music player starts at the top of the sweep range with its filter off, so
                // it plays unfiltered.
                lowpassfilter.cutoffFrequency = highestLowPass;

                newPlayer.source = newSource;
                newPlayer.lowPass = lowpassfilter;
                newPlayer.lowPass.enabled = false;
                MusicPlayers.Add(newPlayer);
                // These placeholder values are overwritten: the To value by the caller and the
                // From value by the next snapshot.
                MusicToVolumes.Add(1);
                MusicFromVolumes.Add(1);
                NewPlayer = MusicPlayers.Count - 1;
            }
        }
        else
        {
            if (SFXPlayers == null)
            {
                SFXPlayers = new List<AudioSource>();
            }
            for (int i = 0; i < SFXPlayers.Count; i++)
            {                
                if (!SFXPlayers[i].isPlaying)
                {
                    NewPlayer = i;
                    break;
                }
            }
            if (NewPlayer == -1)
            {                
                GameObject SFXPlayer = new GameObject();
                SFXPlayer.transform.SetParent(transform);
                SFXPlayer.name = "SFX";
                AudioSource newPlayer = SFXPlayer.AddComponent<AudioSource>();
                SFXPlayers.Add(newPlayer);

                NewPlayer = SFXPlayers.Count - 1;
            }
        }
        return NewPlayer;
    }
    #endregion

    /// <summary>
    /// Works like the music branch of FindFreePlayer, but new players get a disabled high-pass
    /// filter at 10 Hz with Q 3.5.
    /// </summary>
    int FindFreeAmbiencePlayer()
    {
        int NewPlayer = -1;
        if (AmbiencePlayers == null)
        {
            AmbiencePlayers = new List<AmbientAudioSourceStruct>();
            AmbienceToVolumes = new List<float>();
            AmbienceFromVolumes = new List<float>();
        }
        for (int i = 0; i < AmbiencePlayers.Count; i++)
        {
            if (!AmbiencePlayers[i].source.isPlaying)
            {
                NewPlayer = i;
                break;
            }
        }
        if (NewPlayer == -1)
        {
            GameObject AmbiencePlayer = new GameObject();
            AmbiencePlayer.transform.SetParent(transform);
            AmbiencePlayer.name = "Ambience";
            AmbientAudioSourceStruct newPlayer = new AmbientAudioSourceStruct();
            AudioSource newSource = AmbiencePlayer.AddComponent<AudioSource>();

            AudioHighPassFilter highpassfilter = AmbiencePlayer.AddComponent<AudioHighPassFilter>();
            highpassfilter.cutoffFrequency = lowestHighPass;
            highpassfilter.highpassResonanceQ = 3.5f;

            newPlayer.source = newSource;
            newPlayer.highPass = highpassfilter;
            newPlayer.highPass.enabled = false;
            AmbiencePlayers.Add(newPlayer);
            AmbienceToVolumes.Add(1);
            AmbienceFromVolumes.Add(1);
            NewPlayer = AmbiencePlayers.Count - 1;
        }
        return NewPlayer;
    }

    /// <summary>
    /// Mathf.Lerp(0, v, g) equals v times g, with g clamped to 0..1. For example, a clip volume of
    /// 0.5 with a global volume of 0.4 gives 0.2, and a global volume above 1 gives no boost.
    /// </summary>
    private float MusicVol(float _Vol) { return Mathf.Lerp(0, _Vol, GlobalMusicVolume); }
    private float AmbienceVol(float _Vol) { return Mathf.Lerp(0, _Vol, GlobalAmbienceVolume); }
    private float SFXVol(float _Vol) { return Mathf.Lerp(0, _Vol, GlobalSFXVolume); }

    /// <summary>
    /// Only playing players are snapshotted. Idle entries keep stale values, which Update ignores.
    /// </summary>
    private void SetMusicFromValues()
    {
        for (int i = 0; i < MusicPlayers.Count; i++)
        {
            if (MusicPlayers[i].source.isPlaying)
                MusicFromVolumes[i] = MusicPlayers[i].source.volume;
        }
    }

    private void SetAmbienceFromValues() {
        for (int i = 0; i < AmbiencePlayers.Count; i++) {
            if (AmbiencePlayers[i].source.isPlaying)
                AmbienceFromVolumes[i] = AmbiencePlayers[i].source.volume;
        }
    }

    /// <summary>
    /// The name comes from Name, then the clip's name, then "[Empty]". Invalid ids return "No Clip
    /// Found". For music, reading SoundClip loads the clip synchronously if it is not yet loaded.
    /// </summary>
    public string GetClipName(bool _IsMusic, int _ID)
    {
        if (_ID < 0) return "No Clip Found";
        if (_IsMusic)
        {
            if (_ID >= MusicClips.Length) return "No Clip Found";
            if (!string.IsNullOrEmpty(MusicClips[_ID].Name)) return MusicClips[_ID].Name;

            if (MusicClips[_ID].SoundClip != null)
            {
                return MusicClips[_ID].SoundClip.name;
            }

            return "[Empty]";
        }
        else
        {
            if (_ID >= SFXSounds.Length) return "No Clip Found";
            if (!string.IsNullOrEmpty(SFXSounds[_ID].Name)) return SFXSounds[_ID].Name;

            if (SFXSounds[_ID].SoundClip != null)
            {
                return SFXSounds[_ID].SoundClip.name;
            }

            return "[Empty]";
        }
    }

    /// <summary>
    /// Uses the same fallback order as GetClipName, including a synchronous load when the clip is
    /// not yet held.
    /// </summary>
    public string GetAmbienceClipName(int _ID) {
        if (_ID < 0) return "No Clip Found";
        
        if (!string.IsNullOrEmpty(AmbienceClips[_ID].Name)) return AmbienceClips[_ID].Name;

        if (AmbienceClips[_ID].SoundClip != null) {
            return AmbienceClips[_ID].SoundClip.name;
        }

        return "[Empty]";        
    }

    /// <summary>
    /// These are multipliers in 0..1.
    /// </summary>
    public float GlobalMusicVolume = 1, GlobalSFXVolume = 1, GlobalAmbienceVolume = 1;
}

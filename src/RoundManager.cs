/*
 * Runs one level from start to end. It takes the chosen LevelStat, derives the colours in play,
 * sets the swipe counter and goal statues for the round, and times play. It also runs the win,
 * fail, restart and back-to-menu sequences as coroutines. Each end sequence sets IsInEndProcess,
 * stops input and the game's coroutines, plays tortevo exit animations, resets the round and
 * reports through the CompleteAction callback. That callback comes from DefineFirstRounds, which
 * must run before the round and end methods because they read chosenLevel. Awake stores the static
 * instance that the static delegate helpers use, and Analytics custom events mark level start,
 * win, failure, restart and tutorial completion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class RoundManager : MonoBehaviour
{
    [SerializeField] RoundManagerChecks _RMC;
    [SerializeField] internal Game _Game;
    [SerializeField] bool isInEndProcess;
    public bool IsInEndProcess
    {
        get
        {
            return isInEndProcess;
        }

        set
        {
            isInEndProcess = value;
        }
    }

    [SerializeField] Score _Score;

    [SerializeField] XManager _XManScript;


    /// <summary>
    /// Signature of the multicast delegates kept in saveAction and finishedAction; other code
    /// subscribes through the static add and remove helpers below.
    /// </summary>
    public delegate void MyDelegate(bool win, int curLvlNum,bool menu);

    int currentRound = 0;

    public TORTEVO[] _Tortevo;

    [SerializeField] FlowerStarManager _FlowerStarManager;

    float timeTaken = 0f;

    /// <summary>
    /// Holds the indices 0 to 3 of the colours enabled for the chosen level, in ascending order, as
    /// built by DefineStats.
    /// </summary>
    int[] availableColours;
    public int[] AvailableColours
    {
        get
        {
            return availableColours;
        }
    }

    [SerializeField] WorldManager worldManager;
    public SoundBehaviours _SM;
    MyDelegate saveAction;
    MyDelegate finishedAction;
    Action<bool, int, bool> CompleteAction;
    Action<int> LevelStateSave;
    
    static RoundManager instance;
    /// <summary>
    /// World 0 level 0 counts as tutorial only while Game.IsPlayingTutorial is set, world 0 level 1
    /// counts as tutorial unconditionally, and no other level does.
    /// </summary>
    internal bool tutorialMode 
    {
        get
        {
            if (WorldID == "0" && LevelID == "0")
            {
                if (Game.IsPlayingTutorial)
                    return true;
                else return false;
            }
            if (WorldID == "0" && LevelID == "1")
                return true;

            return false;
        }
    }
    /// <summary>
    /// index is a position in availableColours, not a colour number; e.g. with colours 1 and 3
    /// enabled, GetColour(0) returns 1 and GetColour(2) throws IndexOutOfRangeException.
    /// </summary>
    internal int GetColour(int index)
    {
        return availableColours[index];
    }

    public int CurrentRound
    {
        get
        {
            return currentRound;
        }
    }

    public Goal _Goal;

    Action autoWin;

    public void MStart()
    {
        // Hands AddStar to the flower star manager as its callback for each collected star.
        _FlowerStarManager.MStart(AddStar);
    }

    private void AddStar(int i)
    {
        // Stars are appended with no duplicate check; the third and later additions play a
        // different clip from the first two.
        collectedStars.Add(i);

        if (collectedStars.Count < 3)
        {
            playSoundChildSFX.PlayClip(29);
        }
        else
        {
            playSoundChildSFX.PlayClip(38);
        }
    }

    void Start()
    {
        // EndTutorial becomes the game's auto-win handler.
        _Game.SetAutoWin(EndTutorial);
    }

    #region Private Varibles
    
    public string LevelID => chosenLevel.levelId.ToString();
    public int ActualLevelID => chosenLevel.ActualLvlID;
    public string WorldID => chosenLevel.worldId.ToString();
    
    List<int> collectedStars = new List<int>();
    #endregion
    internal bool FromRestart;
    public PlaySoundChild playSoundChildSFX;
    /// <summary>
    /// Win callbacks registered through AddAutoWin, invoked in list order by EndTutorial.
    /// </summary>
    List<Action<float>> winActions = new List<Action<float>>();
    /// <summary>
    /// Must run before SetRoundValues, ReadyTortevo, GetColour or any end sequence, since they read
    /// chosenLevel, availableColours or the two callbacks stored here.
    /// </summary>
    internal void DefineFirstRounds(ref LevelStat lvl,Action<bool, int, bool> _CompleteAction, Action<int> LevelState_Save)
    {
        chosenLevel = lvl;
        DefineStats(chosenLevel);
        CompleteAction = _CompleteAction;
        LevelStateSave = LevelState_Save;
    }

    #region SavingCode

    void Awake()
    {
        // The last RoundManager to wake becomes the instance for the static helpers; calling them
        // before any Awake throws NullReferenceException.
        instance = this;
    }

    internal static void AddSaveAction(MyDelegate my)
    {
        instance.saveAction += my;
    }

    /// <summary>
    /// The ref modifier only passes the variable; removal still uses delegate equality, so the same
    /// method and target must have been added earlier.
    /// </summary>
    internal static void RemoveSaveAction(ref MyDelegate my)
    {
        instance.saveAction -= my;
    }

    internal static void AddFinishedAction(ref MyDelegate my)
    {
        instance.finishedAction += my;
    }

    internal static void RemoveFinishedAction(ref MyDelegate my)
    {
        instance.finishedAction -= my;
    }

    #endregion

    /// <summary>
    /// Works in two passes: it marks each enabled colour slot and counts it, then copies the marked
    /// indices in order. E.g. hasColOne and hasColThree give tempColours {1,0,1,0}, colourCount 2
    /// and availableColours {0,2}; with no colour enabled the array is empty.
    /// </summary>
    private void DefineStats(LevelStatManager.LevelInfo levelInfo)
    {
        int[] tempColours = new int[4];
        int colourCount = 0;
        if (levelInfo.hasColOne)
        {
            tempColours[0] = 1;
            colourCount++;
        }
        if (levelInfo.hasColTwo)
        {
            tempColours[1] = 1;
            colourCount++;
        }
        if (levelInfo.hasColThree)
        {
            tempColours[2] = 1;
            colourCount++;
        }
        if (levelInfo.hasColFour)
        {
            tempColours[3] = 1;
            colourCount++;
        }
        availableColours = new int[colourCount];
        int count = 0;
        for (int i = 0; i < tempColours.Length; i++)
        {
            if (tempColours[i] == 1)
            {
                availableColours[count] = i;
                count++;
            }
        }
    }

    internal LevelStat chosenLevel;
    internal void AddAutoWin(Action<float> autoWin_)
    {
        winActions.Add(autoWin_);
    }

    /// <summary>
    /// Clears stars and shapes, then loads round currentRound's swipe limit and colour targets into
    /// the swipe counter and goal statues, while ice flags are read from rounds[0] whichever round
    /// is active.
    /// </summary>
    internal void SetRoundValues()
    {
        collectedStars.Clear();
        _XManScript._ShapeManager_.RoundReset();

        LevelStatManager.LevelInfo levelInfo = chosenLevel;
        LevelStatManager.DefeatConditions defeatConditions = chosenLevel.rounds[currentRound];
        LevelStatManager.WinConditions winConditions = chosenLevel.rounds[currentRound];
        LevelStatManager.GlassFeature glassFeature = chosenLevel.rounds[0];

        int swipeCount = defeatConditions.swipeCount;
        _RMC._SwipeCounter.SetCounter(swipeCount);
        // Each goal slot pairs its colour target with that colour's enabled flag and ice flag; the
        // slots are shown before ArrangeStatues lays them out.
        _Goal.ObjShow(0, winConditions.colourTarget1, levelInfo.hasColOne, glassFeature.GetIsInIce(0));
        _Goal.ObjShow(3, winConditions.colourTarget4, levelInfo.hasColFour, glassFeature.GetIsInIce(3));
        _Goal.ObjShow(2, winConditions.colourTarget3, levelInfo.hasColThree, glassFeature.GetIsInIce(2));
        _Goal.ObjShow(1, winConditions.colourTarget2, levelInfo.hasColTwo, glassFeature.GetIsInIce(1));
        _Goal.ArrangeStatues();

        Analytics.CustomEvent("StartLevel", new Dictionary<string, object>
        {
            { "level", chosenLevel.levelId },
            { "world", chosenLevel.worldId },
            { "level_iD", chosenLevel.ActualLvlID }
        });
    }

    internal void SetAutoWinRound(Action autoWinRound)
    {
        autoWin = autoWinRound;
    }

    /// <summary>
    /// Repeats the SetRoundValues setup after a two-second delay, without clearing collected stars
    /// or sending the StartLevel event; StartRoundReset launches it.
    /// </summary>
    IEnumerator DelayedSetRoundValues()
    {
        yield return new WaitForSeconds(2f);
        _XManScript._ShapeManager_.RoundReset();

        LevelStatManager.LevelInfo levelInfo = chosenLevel;
        LevelStatManager.DefeatConditions defeatConditions = chosenLevel.rounds[currentRound];
        LevelStatManager.WinConditions winConditions = chosenLevel.rounds[currentRound];
        LevelStatManager.GlassFeature glassFeature = chosenLevel.rounds[0];

        int swipeCount = defeatConditions.swipeCount;
        _RMC._SwipeCounter.SetCounter(swipeCount);

        _Goal.ObjShow(0, winConditions.colourTarget1, levelInfo.hasColOne, glassFeature.GetIsInIce(0));
        _Goal.ObjShow(3, winConditions.colourTarget4, levelInfo.hasColFour, glassFeature.GetIsInIce(3));
        _Goal.ObjShow(2, winConditions.colourTarget3, levelInfo.hasColThree, glassFeature.GetIsInIce(2));
        _Goal.ObjShow(1, winConditions.colourTarget2, levelInfo.hasColTwo, glassFeature.GetIsInIce(1));
        _Goal.ArrangeStatues();
    }

    /// <summary>
    /// Runs the autoWin callback, then each registered win action with a staggered delay of 0,
    /// 0.36, 0.72 seconds and so on, logs the event and asks the checks to confirm the level.
    /// autoWin must have been set by SetAutoWinRound or this throws NullReferenceException.
    /// </summary>
    private void EndTutorial()
    {
        autoWin();

        float extraTime = 0f;

        for (int i = 0; i < winActions.Count; i++)
        {
            winActions[i](extraTime);
            extraTime += 0.36f;
        }

        Analytics.CustomEvent("TutorialComplete", new Dictionary<string, object>
        {
            { "level", chosenLevel.levelId },
            { "world", chosenLevel.worldId },
            { "timeTaken", timeTaken },
            { "level_iD", chosenLevel.ActualLvlID }
        });
        _RMC.CheckAchievedLevel(true);
    }

    /// <summary>
    /// Index 1 must hold a TortevoInGame; otherwise the as cast yields null and the call throws
    /// NullReferenceException.
    /// </summary>
    internal void OpenEyesToGame()
    {
        (_Tortevo[1] as TortevoInGame).EyesOpen();
    }

    internal void ShowTutorialTortevo()
    {
        (_Tortevo[1] as TortevoInGame).SetTutorial(chosenLevel.worldId, chosenLevel.levelId);
    }

    /// <summary>
    /// -1 starts both tortevos, 0 or 1 starts only that one, and any other value does nothing.
    /// </summary>
    internal void ReadyTortevo(int tortevo = -1)
    {
        if (tortevo == -1)
        {
            _Tortevo[0].StartInGame(chosenLevel.worldId, chosenLevel.levelId);
            _Tortevo[1].StartInGame(chosenLevel.worldId, chosenLevel.levelId);
            return;
        }

        if (tortevo == 0)
        {
            _Tortevo[0].StartInGame(chosenLevel.worldId, chosenLevel.levelId);
        }
        else if (tortevo == 1)
        {
            _Tortevo[1].StartInGame(chosenLevel.worldId, chosenLevel.levelId);
        }

    }

    void UpdateGoalText()
    {
        for (int i = 0; i < 4; i++)
            _Goal.UpdateGoalText(i);
    }

    public void AutoLoseRound()
    {
        StartCoroutine(LevelFailed());
    }

    void SetTortevoWin(int ruyai = 0)
    {
        _Tortevo[ruyai].Won();
    }

    /// <summary>
    /// menu selects the ExitToMenu animation instead of the lost exit.
    /// </summary>
    void RemoveTortevo(bool menu = false, int ruyai = 0)
    {
        if (!menu)
            _Tortevo[ruyai].Lost();
        else
            _Tortevo[ruyai].ToMenu();
    }


    /// <summary>
    /// Time only accumulates while RoundReady is true; RoundReset sets it back to zero.
    /// </summary>
    void Update()
    {
        if (_Game.RoundReady)
            timeTaken += Time.deltaTime;
    }

    /// <summary>
    /// Failure events also record the goals left per colour and the bubbles left, computed as
    /// NumberOfBubblesToPop minus NumberOfBubblesPopped.
    /// </summary>
    void SaveAnalytics(bool win)
    {
        if (win)
        {
            Analytics.CustomEvent("LevelWin", new Dictionary<string, object>
            {
                { "level", chosenLevel.levelId },
                { "world", chosenLevel.worldId },
                { "level_iD", chosenLevel.ActualLvlID },
                { "time-taken", timeTaken },
                { "shuffles", _XManScript.NumberOfShuffles },
                { "NumberOfSwipes", _XManScript.NumberOfSwipes}
            });
        }
        else
        {
            Analytics.CustomEvent("LevelFailed", new Dictionary<string, object>
            {
                { "level", chosenLevel.levelId},
                { "world", chosenLevel.worldId },
                { "level_iD", chosenLevel.ActualLvlID },
                { "time-taken", timeTaken },
                { "col-one", _Goal.GetRemainingGoals(0) },
                { "col-two", _Goal.GetRemainingGoals(1) },
                { "col-three", _Goal.GetRemainingGoals(2) },
                { "col-four", _Goal.GetRemainingGoals(3) },
                { "shuffles", _XManScript.NumberOfShuffles },
                { "NumberOfBubblesLeft", (_RMC.NumberOfBubblesToPop - _RMC.NumberOfBubblesPopped) },
                { "NumberOfSwipes", _XManScript.NumberOfSwipes }
            });
        }
    }

    internal void StartLevel()
    {
        _Game.GameInputMode = 3;
        GameControl.control._GMode.PassLevel();
    }

    /// <summary>
    /// Blocks play through IsInEndProcess and RoundReady, stops the game's coroutines and runs its
    /// restart end process, passing fromAd through. It then resets score, round and statues, waits
    /// 0.2 seconds and begins a new game.
    /// </summary>
    internal IEnumerator MenuRestartLevel(bool fromAd = false)
    {
        IsInEndProcess = true;

        _Game.RoundReady = false;
        _Game.StopAllCoroutines();
        FromRestart = true;
        _Tortevo[1]._Anim.SetBool("eyesTempClose", true);

        Analytics.CustomEvent("RestartLevel", new Dictionary<string, object>
        {
            { "level", chosenLevel.levelId },
            { "world", chosenLevel.worldId },
            { "level_iD", chosenLevel.ActualLvlID }
        });

        yield return StartCoroutine(_Game.EndProcessRestart(fromAd));
        _Score.LevelReset();
        RoundReset();
        ResetStatues();
        yield return new WaitForSeconds(0.2f);
        IsInEndProcess = false;
        GameControl.control._GMode.BeginGame();
        yield return null;

    }
    
    bool restartGame = false;
    bool shownAdScreen = false;
    /// <summary>
    /// Failure sequence, also used by AutoLoseRound and BackToMainMenu. The tortevo at index 1
    /// exits first, then the one at index 0 after a delay, and CompleteAction receives false with
    /// the level id.
    /// </summary>
    internal IEnumerator LevelFailed(bool saveAnalytics = true, bool menu = false, bool inGameMaxTurn = false)
    {
        _Game.GameInputMode = 1;
        _Tortevo[1]._Anim.SetBool("eyesTempClose", true);

        IsInEndProcess = true;

        _Game.RoundReady = false;
        _Game.StopAllCoroutines();

        restartGame = false;
        shownAdScreen = false;

        playSoundChildSFX.PlayClip(63);

        bool finished = true;
        if (!restartGame)
        {
            if (saveAnalytics)
                SaveAnalytics(false);
            
            float timeToWait = 0f;
            // The points component fills timeToWait, and a tenth of it is added to the pause
            // between the two exits; e.g. 5 gives an extra 0.5 seconds before the fixed 0.5.
            _Score.LevelFailed(ref timeToWait);
           
            yield return StartCoroutine(_Game.EndProcess(false, menu));
            ResetStatues();
            
            yield return new WaitForSeconds(0.2f);

            if (!shownAdScreen)
            {
                RemoveTortevo(menu, 1);
                yield return new WaitForSeconds(timeToWait * 0.1f);
                yield return new WaitForSeconds(0.5f);
                // The extra clip plays only on a real failure, not when leaving to the menu.
                if (!menu)
                    playSoundChildSFX.PlayClip(18);
                RemoveTortevo(menu, 0);
                yield return new WaitForSeconds(0.5f);
            }

            RoundReset();
            CompleteAction(false, chosenLevel.levelId, menu);
        }

        if (finished)
        {
            IsInEndProcess = false;
        }
    }

    /// <summary>
    /// Saves level state and stars before any wait, so they are stored even if the coroutine is
    /// later stopped. It then sends analytics, freezes input, plays the reward and runs the game's
    /// win end process. Finally it shows the tortevo win and flower animations, resets the round
    /// and calls CompleteAction with true.
    /// </summary>
    internal IEnumerator LevelComplete(bool saveAnalytics)
    {
        IsInEndProcess = true;
        LevelStateSave(chosenLevel.levelId);
        SaveCompletedLevel();
        
        // ActualLvlID 64 also starts the ending theme here and skips the world tortevo's win exit
        // further down.
        if (chosenLevel.ActualLvlID == 64)
        {
            _Game.playMusicChild.PlayClip(2);
            GameLoad.PlayEndingTheme();
        }

        if (saveAnalytics)
            SaveAnalytics(true);

        _Game.RoundReady = false;

        _Game.GameInputMode = 3;

        _Tortevo[1]._Anim.SetBool("eyesTempClose", true);
        _Tortevo[1]._Anim.SetBool("rewardSequence", true);

        // The swipe reward runs for every level except levels 0 and 1 of world 0.
        if (chosenLevel.levelId > 1 || chosenLevel.worldId > 0)
        {
            yield return StartCoroutine(_XManScript.DoRoundReward(_RMC.swipeCount));
        }
        
        yield return new WaitForSeconds(1.1f);

        yield return StartCoroutine(_Game.EndProcess(true, false));
   
        ResetStatues();

        (_Tortevo[0] as TortevoInWorld).WinPrepareFlowers();
        yield return new WaitForSeconds(0.2f);
        SetTortevoWin(1);

        yield return new WaitForSeconds(0.3f);


        _Tortevo[1]._Anim.SetBool("rewardSequence", false);
        (_Tortevo[0] as TortevoInWorld).Flower_Display();

        if (chosenLevel.ActualLvlID != 64)
            SetTortevoWin(0);

        yield return new WaitForSeconds(0.3f);
      
        RoundReset();
        CompleteAction(true, chosenLevel.levelId, false);
       
        IsInEndProcess = false;
        
    }

    
    /// <summary>
    /// Records the collected stars on the level, then saves the level through its saving interface.
    /// </summary>
    private void SaveCompletedLevel()
    {
        chosenLevel.LevelAcheived(collectedStars);
        (chosenLevel as SavingSystem.SavingScript).ISaveMethod();

    }

    /// <summary>
    /// Level stats reset in every case, but statues reset only while the game is not in its end
    /// processing.
    /// </summary>
    private void ResetStatues()
    {
        _RMC.ResetLevelStats();
        if (!_Game.EndProcessing)
        {
            _Goal.ResetLevel(0f);
        }
    }

    /// <summary>
    /// Stops this component's coroutines, including any running end sequence, then resets at once.
    /// DelayedSetRoundValues waits two seconds first, so the new round values are applied after
    /// this RoundReset.
    /// </summary>
    internal void StartRoundReset()
    {
        StopAllCoroutines();
        _Game.GameInputMode = 3;
        GameControl.control._GMode.PassLevel();
        _Game.RoundReady = false;
        StartCoroutine(DelayedSetRoundValues());
        RoundReset();
    }

    /// <summary>
    /// timeTaken is zeroed here, so each round's analytics time starts fresh.
    /// </summary>
    private void RoundReset()
    {
        _FlowerStarManager.ResetLevel();
        _XManScript._ShapeManager_.RoundReset();
        _Score.LevelReset();
        timeTaken = 0f;
    }


    /// <summary>
    /// Reuses the failure sequence with menu true and no analytics, so the tortevos play their menu
    /// exit and CompleteAction gets false.
    /// </summary>
    internal void BackToMainMenu()
    {
        StartCoroutine(LevelFailed(false, true));
    }
    
}

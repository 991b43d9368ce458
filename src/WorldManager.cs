using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SavingSystem;

/// <summary>
/// The world map and level select, on the object named "LevelSelectState". It starts every World,
/// switches the map between its World and Level modes, and keeps the back button, the world moods,
/// the selection wheel and GameGUI's mode in step. In Level mode the eight world buttons show the
/// eight levels of the selected world.
/// </summary>
public class WorldManager : MonoBehaviour
{
    /// <summary>
    /// Mode of the map's buttons and of the back button. Country is the selection wheel's name for
    /// the world map, so it is the same value as World.
    /// </summary>
    public enum WorldBtnMode { World, Level, InAd, AtPayWall, InGame, Country = World }

    public World[] Worlds;
    /// <summary>
    /// Flower sprites by colour; a level's saved star values index this array.
    /// </summary>
    public Sprite[] flowerStars;
    [SerializeField] Sprite[] worldSprites;
    [SerializeField] string[] worldNumValues;
    public LevelMoodsManager _LevelMoodsManager;
    [SerializeField] WorldBackButton _BackButton;
    [SerializeField] WorldControllerSelection _Selection;
    [SerializeField] GameGUI _GameGUI;
    [SerializeField] DreamParent _DreamParent;
    [SerializeField] BinuralBeatsManager _BinuralBeats;

    internal int CurrentWorldSelected;
    internal bool AllowInput;
    internal World GetCurrentWorld { get { return Worlds[CurrentWorldSelected]; } }

    // What the level being played was before it started, and the world buttons still waiting to
    // show their just-completed and just-unlocked states (-1: none).
    bool levelWasAchieved, worldWasComplete;
    int justCompletedWorld = -1, justUnlockedWorld = -1;

    /// <summary>
    /// Percentage of all levels achieved.
    /// </summary>
    internal float totalGameProgress
    {
        get
        {
            int achieved = 0, all = 0;
            foreach (World w in Worlds)
                foreach (LevelStat l in w._LevelStatM_.levels_)
                {
                    all++;
                    if (l.levelAcheived) achieved++;
                }
            return all == 0 ? 0 : achieved * 100f / all;
        }
    }

    internal int worldsComplete
    {
        get
        {
            int n = 0;
            foreach (World w in Worlds)
                if (w._LevelStatM_.AllLevelsComplete) n++;
            return n;
        }
    }

    /// <summary>
    /// Key of one level in the collected-stars dictionary, e.g. "2_5" for world 2, level 5.
    /// </summary>
    internal static string starKeyGen(int level, int world)
    {
        return world + "_" + level;
    }

    /// <summary>
    /// Every World loads its saved levels in MStart. The map is shown a frame later, once the
    /// buttons and the selection wheel have run their own Start.
    /// </summary>
    IEnumerator Start()
    {
        _LevelMoodsManager.MStart();
        for (int i = 0; i < Worlds.Length; i++)
        {
            Worlds[i].MStart(LevelCompleted, WorldPressed, LevelPressed, i, ref worldNumValues, worldSprites[i], PlayGame, FinishedGame, WatchDream, this);
            Worlds[i].AddWorldBtnListener();
        }
        // There are no ads and no pay wall, so the back button's ad and pay-wall actions are never
        // reached.
        _BackButton.MStart(WorldUnselected, WorldUnselected, null, null);
        UnlockCompletedWorlds();
        // The map opens on the furthest unlocked world.
        for (int i = 0; i < Worlds.Length; i++)
            if (Worlds[i].Unlocked) CurrentWorldSelected = i;
        yield return null;
        ShowWorlds(true);
    }

    /// <summary>
    /// Unlocks (and saves) every world whose previous world has all its levels achieved, and
    /// returns the last one unlocked, or -1.
    /// </summary>
    int UnlockCompletedWorlds()
    {
        int unlocked = -1;
        for (int i = 1; i < Worlds.Length; i++)
        {
            if (!Worlds[i].Unlocked && Worlds[i - 1]._LevelStatM_.AllLevelsComplete)
            {
                Worlds[i].ActivateWorld();
                unlocked = i;
            }
        }
        return unlocked;
    }

    void SetMode(WorldBtnMode m)
    {
        _GameGUI.mode = m;
        foreach (World w in Worlds) w.ChangeMode(m);
    }

    /// <summary>
    /// World mode: each button shows its world's saved state, every world counts as purchased, and
    /// the mood of the selected world comes in.
    /// </summary>
    void ShowWorlds(bool fromWorldStart)
    {
        SetMode(WorldBtnMode.World);
        bool justPurchased = false;
        bool[] purchased = new bool[Worlds.Length];
        for (int i = 0; i < purchased.Length; i++) purchased[i] = true;
        _LevelMoodsManager.SetPuchasedWorlds(purchased, ref justPurchased);
        foreach (World w in Worlds) w.DelayedMStart();
        World current = GetCurrentWorld;
        ShowWorldColours(ref current, fromWorldStart);
        _Selection.AutoSetSelectionPosition((WorldControllerSelection.WorldByRotation)_Selection.currentWorldNum, (WorldControllerSelection.WorldByRotation)CurrentWorldSelected);
        AllowInput = true;
    }

    /// <summary>
    /// Selects the world and brings in its mood. fromWorldStart is true only for the first mood
    /// shown, when there is no previous mood to hide.
    /// </summary>
    internal void ShowWorldColours(ref World world, bool fromWorldStart)
    {
        CurrentWorldSelected = world.WorldNum;
        _LevelMoodsManager.SetWorldLevelProgress(world.WorldProgress, world.WorldNum);
        StartCoroutine(_LevelMoodsManager.OpenWorld(world.WorldNum, fromWorldStart, true, world.Unlocked));
    }

    /// <summary>
    /// In Level mode, whether level levelNum of the selected world is unlocked.
    /// </summary>
    internal bool SelectedWorldUnlocked(int levelNum)
    {
        return GetCurrentWorld.CheckLevelUnlocked(levelNum);
    }

    /// <summary>
    /// A world button in World mode. A locked world leaves the map as it is.
    /// </summary>
    void WorldPressed(World world)
    {
        if (!AllowInput || !world.Unlocked) return;
        if (world.WorldNum != CurrentWorldSelected) ShowWorldColours(ref world, false);
        ShowLevels(world);
    }

    /// <summary>
    /// Level mode: button i shows level i of the world and the back button comes in. The wheel's
    /// cursor stays on its slot, which now selects a level.
    /// </summary>
    void ShowLevels(World world)
    {
        CurrentWorldSelected = world.WorldNum;
        SetMode(WorldBtnMode.Level);
        foreach (World w in Worlds)
        {
            w.ShowLevel();
            w.World_LevelOpen(WorldBtnMode.Level, world._LevelStatM_);
        }
        _BackButton.ShowButton(WorldBtnMode.Level);
        _Selection.ShowWorldCursor(true, false);
    }

    /// <summary>
    /// Back from Level mode to World mode (the back button, or the gamepad's back), where a world
    /// completed or unlocked since shows its new state.
    /// </summary>
    internal void WorldUnselected()
    {
        if (_GameGUI.mode != WorldBtnMode.Level) return;
        _BackButton.HideButton(WorldBtnMode.World);
        SetMode(WorldBtnMode.World);
        foreach (World w in Worlds) w.ShowLWorld();
        _Selection.AutoSetSelectionPosition((WorldControllerSelection.WorldByRotation)_Selection.currentWorldNum, (WorldControllerSelection.WorldByRotation)CurrentWorldSelected);
        if (justCompletedWorld >= 0)
        {
            Worlds[justCompletedWorld].AfterLevelAcheived(true, false, -1, false, true);
            Worlds[justCompletedWorld].JustCompleted();
            justCompletedWorld = -1;
        }
        if (justUnlockedWorld >= 0)
        {
            World w = Worlds[justUnlockedWorld];
            w.AfterLevelAcheived(false, false);
            w.JustUnlocked();
            StartCoroutine(Settle(w, 1.5f));
            justUnlockedWorld = -1;
        }
    }

    /// <summary>
    /// Ends a just-unlocked or just-completed state once its animation has had time to play: the lock
    /// goes and the button shows its saved state again.
    /// </summary>
    IEnumerator Settle(World w, float delay)
    {
        yield return new WaitForSeconds(delay);
        w.ActivateTempUnlocked(true);
        w._WorldBTNPrefab.TurnOffLockedState();
        if (_GameGUI.mode == WorldBtnMode.World) w.DelayedMStart();
        else if (_GameGUI.mode == WorldBtnMode.Level) w.World_LevelOpen(WorldBtnMode.Level, GetCurrentWorld._LevelStatM_);
    }

    /// <summary>
    /// A level button in Level mode (World has already refused a locked one): the selected world's
    /// stat manager hands the level to the game mode.
    /// </summary>
    void LevelPressed(World level)
    {
        if (!AllowInput) return;
        GetCurrentWorld.Level_Selected(level.WorldNum);
    }

    /// <summary>
    /// A level starts: the map stops taking input and the world's music and the hypnotic beats start.
    /// A level's dream marked to play at the start shows now.
    /// </summary>
    void PlayGame()
    {
        _BinuralBeats.BeginGame();
        LevelStatManager statMan = GetCurrentWorld._LevelStatM_;
        levelWasAchieved = statMan.levels_[statMan.LastPlayedLevel].levelAcheived;
        worldWasComplete = statMan.AllLevelsComplete;
        AllowInput = false;
        SetMode(WorldBtnMode.InGame);
        _BackButton.HideButton(WorldBtnMode.InGame);
        _Selection.ShowWorldCursor(false, false);
        _LevelMoodsManager.LevelBegin();
        if (_DreamParent.GetShouldPlayDream(CurrentWorldSelected, statMan.LastPlayedLevel, true))
            StartCoroutine(_DreamParent.Show_Dream(CurrentWorldSelected, statMan.LastPlayedLevel));
    }

    /// <summary>
    /// A level was lost or quit: back to the world's levels.
    /// </summary>
    void FinishedGame(bool menu, bool failed)
    {
        BackToLevels();
    }

    /// <summary>
    /// A level was won (its progress is already saved): back to the world's levels, where a first
    /// win shows the level just completed and the next level just unlocked. Finishing the world
    /// unlocks the next one, whose button shows it on the way back to the worlds. A level's dream not
    /// played at the start shows after the win.
    /// </summary>
    void LevelCompleted(World world)
    {
        LevelStatManager statMan = world._LevelStatM_;
        int level = statMan.LastPlayedLevel;
        if (_DreamParent.GetShouldPlayDream(world.WorldNum, level, false))
            StartCoroutine(_DreamParent.Show_Dream(world.WorldNum, level));
        // Winning the last level of the game plays the ending.
        if (statMan.levels_[level].ActualLvlID == 64)
            GameLoad.LoadAScene("End-Narrative", GameLoad.LoadSceneType.end);
        BackToLevels();
        Worlds[level].AfterLevelAcheived(levelWasAchieved, true, statMan.levels_[level].numberOfStarsAchieved, false, true);
        if (!levelWasAchieved)
        {
            StartCoroutine(Settle(Worlds[level], 2.5f));
            if (level + 1 < Worlds.Length && statMan.levels_[level + 1].levelUnlocked)
            {
                Worlds[level + 1].ActivateTempUnlocked(false);
                StartCoroutine(Settle(Worlds[level + 1], 2.5f));
            }
        }
        if (statMan.AllLevelsComplete && !worldWasComplete)
        {
            justCompletedWorld = world.WorldNum;
            int unlocked = UnlockCompletedWorlds();
            if (unlocked >= 0) justUnlockedWorld = unlocked;
        }
    }

    /// <summary>
    /// A level has ended: the world's music and the hypnotic beats stop, and its levels show.
    /// </summary>
    void BackToLevels()
    {
        _LevelMoodsManager.LevelEnd();
        _BinuralBeats.EndGame();
        ShowLevels(GetCurrentWorld);
        int level = GetCurrentWorld._LevelStatM_.LastPlayedLevel;
        _Selection.AutoSetSelectionPosition(WorldControllerSelection.WorldByRotation.world1, (WorldControllerSelection.WorldByRotation)level);
        AllowInput = true;
    }

    /// <summary>
    /// A dream button was pressed: DreamParent plays the dream, then the button is given back.
    /// </summary>
    void WatchDream(Button dreamButton, LevelDream dream)
    {
        StartCoroutine(Watch_Dream(dreamButton, dream));
    }

    IEnumerator Watch_Dream(Button dreamButton, LevelDream dream)
    {
        AllowInput = false;
        if (_DreamParent != null)
            yield return StartCoroutine(_DreamParent.Show_Dream(CurrentWorldSelected, -1, dream));
        dreamButton.interactable = true;
        AllowInput = true;
    }

    /// <summary>
    /// Deletes all saved progress through each world's stat manager, which also deletes its levels'
    /// files, then reloads them, which writes the first run's defaults, and shows the map as on a
    /// first run.
    /// </summary>
    internal void ResetGame()
    {
        foreach (World w in Worlds)
        {
            LevelStatManager statMan = w._LevelStatM_;
            ((SavingScript)statMan).IResetSave();
            // The old values are cleared first, as loading the deleted save also does.
            statMan.ISetAttributes(new LevelStatManagerData());
            foreach (LevelStat l in statMan.levels_)
                l.ISetAttributes(new LevelSaveData { star0Val = -1, star1Val = -1, star2Val = -1 });
            statMan.LoggedInFromGame();
        }
        justCompletedWorld = justUnlockedWorld = -1;
        CurrentWorldSelected = 0;
        if (_GameGUI.mode == WorldBtnMode.Level)
            foreach (World w in Worlds) w.ShowLWorld();
        _BackButton.HideButton(WorldBtnMode.World);
        ShowWorlds(false);
    }
}

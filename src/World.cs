/*
 * One world button on the map and its level data. MStart takes child 0 as the button and its
 * prefab, child 1 as the LevelStatManager and child 3 as the star-flower display, and wraps each
 * callback so it receives this World. ButtonPressed routes a click by levelMode: world mode always
 * fires the world action, level mode only when the prefab reports the level unlocked.
 * World_LevelOpen fills the prefab from this world's own stats in world mode. In level mode it
 * reads the entry at worldNum in a given stat manager, and the same component stands for one
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class World : MonoBehaviour
{
    // Level Statistic Manager
    private LevelStatManager _LevelStatM;

    private WorldManager _Wm;
    internal int WorldNum { get { return worldNum; } }

    internal int WorldProgress { get { return _LevelStatM.currentWorldProgress; } }
    internal int WorldStarsAchieved { get { return _LevelStatM.worldStarsAchieved; } }
    /// <summary>
    /// True at 24 or more stars achieved.
    /// </summary>
    internal bool ThreeStarWorldAchieved { get { if (WorldStarsAchieved >= 24) return true; else return false;} }
    
    /// <summary>
    /// Value used for level selection request
    /// </summary>
    private int worldNum = -1;
    
    [SerializeField]
    internal bool hasSnow;
    
    internal WorldSelectionBTNPrefab _WorldBTNPrefab;
    private StarFlowerLevel _StarFlowerLevel;
    
    internal LevelStatManager _LevelStatM_ { get { return _LevelStatM; } }

    internal bool Unlocked { get { return _LevelStatM.WorldUnlocked; } }
    
    /// <summary>
    /// Buttons on world map when world
    /// </summary> 
	private Button openWorldButton;
    
	/// <summary>
	/// OnButton action for World
	/// </summary>
    private UnityAction _buttonWorldAction;
    
	/// <summary>
	/// OnButton action for Level
	/// </summary>
    private UnityAction _buttonLevelAction;

    /// <summary>
    /// When Level Complete is triggered
    /// </summary>
    private UnityAction _LevelCompleteAction;
    internal WorldManager.WorldBtnMode levelMode;


    public Color worldBtnColour, worldPetalColour;
    internal void MStart (
        System.Action<World> levelComplete_Act, 
        System.Action<World> buttonWorldAction, 
        System.Action<World> buttonLevelAction, 
        int worldIndex, ref string[] worldNumValues, 
        Sprite sp, System.Action playGame, 
        System.Action<bool, bool> finishedGame, 
        System.Action<Button, LevelDream> _dreamToWatch,
        WorldManager wm) 
    {
        _Wm = wm;
        worldNum = worldIndex;
        // Child order in the hierarchy matters: the indices 0, 1 and 3 used here must match the
        // prefab layout.
        openWorldButton = transform.GetChild(0).GetComponent<Button>();
        _WorldBTNPrefab = transform.GetChild(0).GetComponent<WorldSelectionBTNPrefab>();
        _StarFlowerLevel = transform.GetChild(3).GetComponent<StarFlowerLevel>();
        // worldNumValues is indexed by worldIndex, so it needs at least worldIndex + 1 entries.
        _WorldBTNPrefab.MStart(openWorldButton, worldNumValues[worldIndex], sp, worldIndex, _dreamToWatch);
        _LevelStatM = transform.GetChild(1).GetComponent<LevelStatManager>();

        // Passed by ref, so the stat manager works on this field directly rather than a copy.
        _LevelStatM.MStart(ref worldNum, LevelCompleteA, playGame, finishedGame);
        // These wrappers capture this, so the manager's callbacks know which world fired.
        _buttonWorldAction = delegate { buttonWorldAction(this); };
        _buttonLevelAction = delegate { buttonLevelAction(this); };
        _LevelCompleteAction = delegate { levelComplete_Act(this); };
        isPurchased ();
    }

    internal void AddWorldBtnListener () {
        // Each call adds another listener, so calling it twice makes one click run ButtonPressed
        // twice.
        openWorldButton.onClick.AddListener(ButtonPressed);
    }

    internal void DelayedMStart () {
        World_LevelOpen(WorldManager.WorldBtnMode.World);
    }

    private void isPurchased () {
        _WorldBTNPrefab.HasPurchased ();

    }

    internal void ButtonPressed()
    {
        if (levelMode == WorldManager.WorldBtnMode.World)
        {
            _buttonWorldAction();
        }
        else if (levelMode == WorldManager.WorldBtnMode.Level && !CheckLocked())
        {
            _buttonLevelAction();
        }
        
    }

    internal void ChangeMode(WorldManager.WorldBtnMode m)
    {
        levelMode = m;
    }

    // Level Level Manager for Level Selection
    internal void Level_Selected(int worldnum)
    {
        _LevelStatM.ShowLevel(worldnum);
    }

    // Select Back On Level Menu
    internal void EnableBtn(bool v)
    {
        openWorldButton.interactable = v;
    }

    internal void World_LevelOpen(WorldManager.WorldBtnMode m, LevelStatManager statMan = null) {
        if (m == WorldManager.WorldBtnMode.World) {
            statMan = _LevelStatM;
            // A FindNextLevel result above -1 means a next level exists.
            bool hasNextLevel = statMan.FindNextLevel > -1 ? true : false;
            _WorldBTNPrefab.LevelOpen(true, statMan.AllLevelsComplete, hasNextLevel, WorldManager.WorldBtnMode.World, null, 0, ThreeStarWorldAchieved, worldBtnColour, worldPetalColour);
            return;
        }

        // Level mode needs statMan from the caller; the default null would throw at its first use.
        if(m == WorldManager.WorldBtnMode.Level) {
            LevelDream dream = null;
            if (statMan._TheDream.DoesHaveDream(worldNum)) {
                dream = statMan._TheDream.GetDream(worldNum);
            }
            // worldNum is this component's index here, used as the level index inside statMan.
            _WorldBTNPrefab.LevelOpen(false, statMan.levels_[worldNum].levelAcheived, statMan.levels_[worldNum].levelUnlocked, WorldManager.WorldBtnMode.Level, dream, statMan.levels_[worldNum].numberOfStarsAchieved);

            _StarFlowerLevel.LevelOpen(statMan.levels_[worldNum].starValue, ref _Wm.flowerStars);
            // The delay grows with the index, so levels appear in turn: index 3 shows after 0.6
            // seconds.
            _StarFlowerLevel.Invoke("ShowLevel", worldNum * 0.2f);
        }
    }

    internal void ActivateWorld() {
        _LevelStatM.ActivateWorld();
    }


    // Used images change for weather.
    internal void ActivateTempUnlocked (bool unlocked, bool worldCondition = false) {
        _WorldBTNPrefab.ActivateTempUnlocked(unlocked, worldCondition);
    }

    /// <summary>
    /// With fromLevel false, only the button is updated and the star-flower display is left alone.
    /// </summary>
    internal void AfterLevelAcheived(bool achieved, bool fromLevel = true, int numberOfStars = -1, bool worldBtnWait = false, bool check = false) {
        _WorldBTNPrefab.AfterLevelAcheived(achieved, fromLevel, worldBtnWait, check);
        if (fromLevel) {
            _StarFlowerLevel.AfterLevelAcheived(achieved, numberOfStars);
        }
        
    }

    // When Just Purchased or unlocked
    internal void JustCompleted() {
        _WorldBTNPrefab.JustCompleted();
    }

    internal void JustUnlocked() {
        _WorldBTNPrefab.JustUnlocked();
    }

    // Over World
    internal bool CheckLocked () {
        return _WorldBTNPrefab.CheckLocked();
    }

    internal void ShowLevel () {
        _WorldBTNPrefab.ShowLevel();
    }

    internal void ShowLWorld () {
        _WorldBTNPrefab.ShowLWorld();
        // Refreshes the button in world mode before hiding the level flowers.
        World_LevelOpen(WorldManager.WorldBtnMode.World);
        _StarFlowerLevel.HideFlowers();
    }

    /// <summary>
    /// The parameter shadows the field, so the caller's index is used.
    /// </summary>
    internal bool CheckLevelUnlocked(int worldNum) {
        return _LevelStatM.levels_[worldNum].levelUnlocked;
    }

    /// <summary>
    /// Find out what real Level ID is by checking through stat manager.
    /// In these cases if we have dark sloth offs and illumination offs the initial world load is incorrect
    /// it doesn't take into consideration it's actual function on the map.
    /// </summary>
    internal int GetActualLevelID (int worldNum) {
        return _LevelStatM.levels_[worldNum].actualLvlID;
    }

    // SAME METHODS
    private void LevelCompleteA()
    {
        // Runs the wrapper built in MStart, so the stat manager's completion reaches
        // levelComplete_Act with this World.
        _LevelCompleteAction();
    }
}

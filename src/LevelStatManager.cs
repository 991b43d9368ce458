/*
 * Tracks one world's levels. It gathers the child LevelStat components tagged "Level" and keeps
 * the world's unlocked and all-complete flags in ES2 files, mirrored to ES3. It starts a chosen
 * level through GameControl's game mode, then answers that mode's callbacks by unlocking the next
 * level, saving, and reporting back through the actions passed to MStart. Progress counts the
 * unbroken run of achieved levels from the first one. MStart must run first, because it fills
 * levels and sets world_num, which every save ID and file path includes.
 */
using System.Collections.Generic;
using UnityEngine;
using SavingSystem;

public partial class LevelStatManager : MonoBehaviour, SavingScript, SavingAssets
{
    #region MAIN
    /// <summary>
    /// Stays -1 until MStart copies in the world number.
    /// </summary>
    int world_num = -1;
    bool worldUnlocked;
    /// <summary>
    /// Holds the index last passed to ShowLevel, and -1 before any level is shown.
    /// </summary>
    public int LastPlayedLevel = -1;
    internal bool WorldUnlocked { get => worldUnlocked; }
    /// <summary>
    /// Unlocks the world and its first level, then saves the level before the manager. It needs at
    /// least one collected level, since it reads levels[0].
    /// </summary>
    internal void ActivateWorld()
    {
        worldUnlocked = true;
        levels[0].LevelUnlocked();
        ((SavingScript)levels[0]).ISaveMethod();
        ((SavingScript)this).ISaveMethod();
    }




    LevelStat[] levels;

    internal LevelStat[] levels_ { get => levels; }
    public TheDream _TheDream;

    /// <summary>
    /// Reports true when the stored flag is set, and also when every level is achieved before the
    /// flag has been saved. For example, with 8 levels all achieved, currentWorldProgress is 8 and
    /// the getter returns true.
    /// </summary>
    public bool AllLevelsComplete
    {
        get 
        {
            if (!allLevelsComplete && currentWorldProgress>=levels.Length)
            {
                return true;
            }
            return allLevelsComplete; 
        }
    }

    bool allLevelsComplete;


    /// <summary>
    /// Returns the first index that is unlocked but not achieved. It gives -1 when all levels are
    /// achieved or none is unlocked.
    /// </summary>
    public int FindNextLevel
    {
        get
        {
            for (int i = 0; i < levels.Length; i++)
            {
                if (((LevelInfo)levels[i]).levelUnlocked && !((LevelInfo)levels[i]).levelAcheived)
                    return i;
            }
            return -1;
        }
    }

    internal int levelOutcome;

    /// <summary>
    /// Records the level and resets the outcome. It runs the world manager's play action, then
    /// hands the level by reference to the game mode together with LevelComplete and LevelStateSave
    /// as callbacks, and only then begins the game.
    /// </summary>
    internal void ShowLevel(int levelIndex)
    {
        void ContinueLoad()
        {
            LastPlayedLevel = levelIndex;
            levelOutcome = 0;
            WorldMActionPlayGame();
            GameControl.control._GMode.SetLevelForGame(ref levels[levelIndex], LevelComplete, LevelStateSave);
            GameControl.control._GMode.BeginGame();
        }
        ContinueLoad();
    }
    /// <summary>
    /// Sets the outcome to 1 and unlocks and saves the following level unless this is the last
    /// index. For example, with 8 levels and curLvlNum 3 (progress below 8), level 4 is unlocked.
    /// The manager's flags are saved on every branch.
    /// </summary>
    private void LevelStateSave(int curLvlNum)
    {
        levelOutcome = 1;        
        if (currentWorldProgress>=levels.Length)  //acheived all levels for this world already
        {
            allLevelsComplete = true;
        }
        else if (curLvlNum < levels.Length -1)
        {
            levels[curLvlNum + 1].LevelUnlocked();
            ((SavingScript)levels[curLvlNum + 1]).ISaveMethod();
        }
        else if(curLvlNum ==7)
        {
            allLevelsComplete = true;
        }
        ((SavingScript)this).ISaveMethod();
    }
    /// <summary>
    /// On a win it runs the completion action given to MStart. Otherwise quitting to the menu and
    /// failing each set their outcome and call LevelFinished with the menu flag and true. The
    /// manager saves in every case.
    /// </summary>
    private void LevelComplete(bool win, int curLvlNum, bool menu)
    {
        if (win)
        {
            LevelSuccess();
        }
        else
        {
            int v = levels[curLvlNum].ActualLvlID;
            // levelOutcome records the outcome: 0 after quitting to the menu, 2 after a failure,
            // and 1 after LevelStateSave.
            if (menu)
            {
                levelOutcome = 0;
                LevelQuitted();
            }
            else
            {
                levelOutcome = 2;
                LevelFailed();
            }
        }
        ((SavingScript)this).ISaveMethod();
        void LevelSuccess()
        {
            _LevelCompleteAction();
        }
        void LevelFailed()
        {
            LevelFinished(menu,true);
        }
        void LevelQuitted()
        {
            LevelFinished(menu,true);
        }
    }

    System.Action _LevelCompleteAction;

    internal int WorldNum { get => world_num; }

    /// <summary>
    /// Counts achieved levels from index 0 and stops at the first one not achieved. For example,
    /// the pattern achieved, achieved, not achieved, achieved gives 2.
    /// </summary>
    internal int currentWorldProgress
    {
        get
        {
            int val = 0;
            for (int i = 0; i < levels.Length; i++)
            {
                if (((LevelInfo)levels[i]).levelAcheived)
                {
                    val++;
                }
                else
                {
                    break;
                }
            }
            return val;
        }
    }

    /// <summary>
    /// Adds one entry per level, keyed by WorldManager.starKeyGen(level index, world) and holding a
    /// copy of its star values. Dictionary.Add throws on an existing key, so each world can be
    /// added only once to a given dictionary.
    /// </summary>
    internal void SetStars(ref Dictionary<string, int[]> collectedStars)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            collectedStars.Add(WorldManager.starKeyGen(i, world_num), ((LevelInfo)levels[i]).starValue.ToArray());
        }
    }

    /// <summary>
    /// Sums numberOfStarsAchieved over every collected level.
    /// </summary>
    internal int worldStarsAchieved
    {
        get
        {
            int numStarsActual = 0;
            for (int i = 0; i < levels.Length; i++)
            {
                numStarsActual += levels[i].numberOfStarsAchieved;
            }
            return numStarsActual;
        }
    }


    System.Action WorldMActionPlayGame;
    System.Action<bool, bool> LevelFinished;
    /// <summary>
    /// The array is sized from all children, but only children tagged "Level" fill it; it is then cut
    /// to the levels found, so untagged children leave no null slots.
    /// </summary>
    internal void MStart(ref int worldNum,System.Action levelCompleteA,System.Action worldMActionPlayGame, System.Action<bool, bool> levelFinished)
    {
        // The child count is an upper bound, since only tagged children are stored.
        levels = new LevelStat[transform.childCount];
        WorldMActionPlayGame = worldMActionPlayGame;
        LevelFinished = levelFinished;
        _LevelCompleteAction = levelCompleteA;
        // Set before ILoadMethod runs below, because every save path is built from world_num.
        world_num = worldNum;
        int levelCount = 0;
        foreach (Transform child in transform)
        {
            if (child.tag == "Level")
            {
                levels[levelCount] = child.GetComponent<LevelStat>();
                levelCount++;
            }
        }
        System.Array.Resize(ref levels, levelCount);
        ((SavingScript)this).ILoadMethod();
        // Each level loads its own saved state after the manager's flags are loaded.
        for (int i = 0; i < levels.Length; i++)
        {
            ((SavingScript)levels[i]).ILoadMethod();
        }

    }

    /// <summary>
    /// Reloads the manager and every already collected level without scanning the children again.
    /// </summary>
    internal void LoggedInFromGame()
    {
        ((SavingScript)this).ILoadMethod();
        for (int i = 0; i < levels.Length; i++)
        {
            ((SavingScript)levels[i]).ILoadMethod();
        }
    }
    #endregion
    #region INTERFACES

    /// <summary>
    /// One save ID per world; world 2, for example, gives "level_2".
    /// </summary>
    public string ISaveID { get => "level_" + world_num; }
    public string ISubFolder => "level_manager_Data";

    /// <summary>
    /// Writes both flags to their own ES2 files, each with tag and encryption parameters, then
    /// mirrors them to ES3.
    /// </summary>
    void SavingScript.ISaveMethod()
    {
        ES2.Save(worldUnlocked, GameControl.currentDir + "Levels/Worlds/"+"World" + world_num + "worldUnlocked.es?tag=worldUnlocked&encrypt=true&encryptiontype=obfuscate&password=" + GameControl.password);
        ES2.Save(allLevelsComplete, GameControl.currentDir + "Levels/Worlds/" + "World" + world_num + "allLevelsComplete.es?tag=allLevelsComplete&encrypt=true&encryptiontype=obfuscate&password=" + GameControl.password);

        SaveES3Data();
    }

    private void SaveES3Data()
    {
        ES3.Save<bool>("worldUnlocked", worldUnlocked, GameControl.currentDir + "Levels/Worlds/World" + world_num + "worldUnlocked.es3", GameControl.GetES3Settings);
        ES3.Save<bool>("allLevelsComplete", allLevelsComplete, GameControl.currentDir + "Levels/Worlds/World" + world_num + "allLevelsComplete.es3", GameControl.GetES3Settings);
    }

    /// <summary>
    /// The presence of the worldUnlocked ES2 file is taken to mean both flags were saved. When it
    /// exists, both flags are loaded and copied to ES3; when it does not, defaults are set and
    /// saved.
    /// </summary>
    void SavingScript.ILoadMethod()
    {
        if (ES2.Exists(GameControl.currentDir + "Levels/Worlds/World" + world_num + "worldUnlocked.es"))
        {
            worldUnlocked = ES2.Load<bool>(GameControl.currentDir + "Levels/Worlds/" + "World" + world_num + "worldUnlocked.es?tag=worldUnlocked&encrypt=true&encryptiontype=obfuscate&password=" + GameControl.password);
            allLevelsComplete = ES2.Load<bool>(GameControl.currentDir + "Levels/Worlds/" + "World" + world_num + "allLevelsComplete.es?tag=allLevelsComplete&encrypt=true&encryptiontype=obfuscate&password=" + GameControl.password);

            SaveES3Data();
        }
        else
        {
            SetDefaultValues();
        }

    }

    /// <summary>
    /// World 0 starts unlocked and every other world starts locked. The defaults are saved at once,
    /// so the next load finds the ES2 file.
    /// </summary>
    private void SetDefaultValues()
    {
        allLevelsComplete = false;
        worldUnlocked = false;
        if (world_num == 0)
        {
            worldUnlocked = true;            
        }
        ((SavingScript)this).ISaveMethod();
    }

    /// <summary>
    /// Deletes the manager's worldUnlocked file in ES2 and ES3, then resets each level's save.
    /// </summary>
    void SavingScript.IResetSave()
    {
        ES2.Delete(GameControl.currentDir + "Levels/Worlds/" + "World" + world_num + "worldUnlocked.es");
        ES3Settings settings = new ES3Settings(
            ES3.EncryptionType.AES, GameControl.password
            );        
        ES3.DeleteFile(GameControl.currentDir + "Levels/Worlds/" + "World" + world_num + "worldUnlocked.es3",settings);


        for (int i = 0; i < levels.Length; i++)
        {
            ((SavingScript)levels[i]).IResetSave();
        }
    }
    /// <summary>
    /// Packs both flags into a LevelStatManagerData value.
    /// </summary>
    public object IGetAttributes()
    {
        return new LevelStatManagerData
        {
            _worldUnlocked = worldUnlocked,
            _allLevelsComplete = allLevelsComplete,
        };
    }

    /// <summary>
    /// The cast throws if obj is not a LevelStatManagerData. The flags are only assigned, not
    /// saved.
    /// </summary>
    public void ISetAttributes(object obj)
    {
        LevelStatManagerData _data = (LevelStatManagerData)obj;
        this.worldUnlocked = _data._worldUnlocked;
        this.allLevelsComplete = _data._allLevelsComplete;
    }
    #endregion
}

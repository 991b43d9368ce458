/*
 * Holds one level's progress: unlocked and achieved flags plus three star values, where -1 means
 * not earned. It also holds the level's setup: allowed colors, excluded shapes and rounds. Both
 * are exposed through LevelStatManager.LevelInfo. Progress is saved to ES2 and ES3 files named
 * from the world and level ids. Loading reads the ES2 file, copies what it finds into ES3, and
 * saves defaults when the file is absent. It then reapplies the flags through SetLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelStat : MonoBehaviour, LevelStatManager.LevelInfo, SavingSystem.SavingScript, SavingSystem.SavingAssets
{
    /// <summary>
    /// Counts slots holding 0 or more, e.g. {5, -1, 2} gives 2.
    /// </summary>
    internal int numberOfStarsAchieved
    {
        get
        {
            int count = 0;
            for (int a = 0; a < starValue.Count; a++)
            {
                if (starValue[a] >= 0)
                    count++;
            }

            return count;
        }
    }

    public enum difficulty { easy, medium, hard };

    internal List<int> starValue = new List<int>(3) { -1, -1, -1 };
    internal bool levelAcheived = false;
    internal bool levelUnlocked = false;

    [SerializeField] int worldID = 0;
    [SerializeField] int levelID = 0;
    [SerializeField] internal int actualLvlID = 0;
    [SerializeField] difficulty _difficulty = difficulty.easy;
    internal difficulty Difficulty { get { return _difficulty; } }

    /// <summary>
    /// hasColor maps index 0 to hasColOne, 1 to hasColTwo, 2 to hasColThree and 3 to hasColFour.
    /// </summary>
    [Header("1: red, 2: blue, 3: purple, 4: Green ")]
    [HideInInspector]
    [SerializeField] public bool hasColOne = true;
    [HideInInspector]
    [SerializeField] bool hasColTwo = true;
    [HideInInspector]
    [SerializeField] bool hasColThree = true;
    [HideInInspector]
    [SerializeField] bool hasColFour = true;
    [HideInInspector]
    [Tooltip("Dash, Square, L, Line, Z, Corner")]
    [SerializeField] List<string> shapesNOTToInclude = new List<string>();

    [HideInInspector]
    [SerializeField]
    public LevelStatManager.RoundStats[] rounds;

    #region GET/SET


    public int worldId { get { return worldID; } }
    public int levelId { get { return levelID; } }
    public int ActualLvlID { get { return actualLvlID; } }

    int LevelStatManager.LevelInfo.actualLvlID { get { return actualLvlID; } }
    bool LevelStatManager.LevelInfo.levelAcheived { get { return levelAcheived; } }
    difficulty LevelStatManager.LevelInfo.Difficulty { get { return _difficulty; } }
    bool LevelStatManager.LevelInfo.levelUnlocked { get { return levelUnlocked; } }
    List<int> LevelStatManager.LevelInfo.starValue { get { return starValue; } }
    bool LevelStatManager.LevelInfo.hasColOne { get { return hasColOne; } }
    bool LevelStatManager.LevelInfo.hasColTwo { get { return hasColTwo; } }
    bool LevelStatManager.LevelInfo.hasColThree { get { return hasColThree; } }
    bool LevelStatManager.LevelInfo.hasColFour { get { return hasColFour; } }
    string[] LevelStatManager.LevelInfo.shapesNOTToInclude
    {
        get
        {
            // ToArray builds a new array on every read, so callers cannot change the list through
            // it.
            return shapesNOTToInclude.ToArray();
        }
    }
    #endregion

    #region ES2 BACKEND
    /// <summary>
    /// WorldlD returns the same worldID as worldId.
    /// </summary>
    public int WorldlD { get { return worldID; } }

    /// <summary>
    /// Reads starValue[0] to [2], so the list must hold at least three entries or indexing throws.
    /// </summary>
    public object IGetAttributes()
    {
        return new SavingSystem.LevelSaveData()
        {
            _levelAcheived = levelAcheived,
            _levelUnlocked = levelUnlocked,
            star0Val = starValue[0],
            star1Val = starValue[1],
            star2Val = starValue[2],
        };
    }

    public void ISetAttributes(object obj)
    {
        // Replaces starValue with a new list in saved order, so an older reference no longer sees
        // later changes.
        SavingSystem.LevelSaveData lsd = (SavingSystem.LevelSaveData)obj;

        levelAcheived = lsd._levelAcheived;
        levelUnlocked = lsd._levelUnlocked;

        starValue = new List<int>(3);
        starValue.Add(lsd.star0Val);
        starValue.Add(lsd.star1Val);
        starValue.Add(lsd.star2Val);

    }

    public string ISaveID
    {
        get
        {
            // e.g. world 1, level 2 gives "level_1_2".
            return "level_" + worldID + "_" + levelId;
        }
    }

    public string ISubFolder
    {
        get
        {
            return "level_Data";
        }
    }

    void SavingSystem.SavingScript.ISaveMethod()
    {
        // Both flags go into one file, e.g. Levels/1_2.es, each under its own tag.
        ES2.Save(levelUnlocked, GameControl.currentDir + "Levels/" + worldID + "_" + levelId 
            + ".es?tag=levelUnlocked&encrypt=true&encryptiontype=obfuscate&password=" + GameControl.password);
        
        ES2.Save(levelAcheived, GameControl.currentDir + "Levels/" + worldID + "_" + levelId 
            + ".es?tag=levelAcheived&encrypt=true&encryptiontype=obfuscate&password=" + GameControl.password);

        if (starValue != null)
            ES2.Save(starValue, GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es?tag=starValue");

        //now the ES3
        SaveES3Data();

        if(starValue != null)
            SaveES3Stars();
    }

    void SaveES3Data()
    {
        ES3.Save("levelUnlocked",levelUnlocked, GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es3", GameControl.GetES3Settings);
        ES3.Save("levelAcheived", levelAcheived, GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es3", GameControl.GetES3Settings);
    }

    void SavingSystem.SavingScript.ILoadMethod()
    {
        // If the ES2 file exists, the flags are loaded and copied to the ES3 file; otherwise
        // defaults are written.
        if (ES2.Exists(GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es"))
        {
            levelUnlocked = ES2.Load<bool>(GameControl.currentDir + "Levels/" + worldID + "_" + levelId 
                + ".es?tag=levelUnlocked&encrypt=true&encryptiontype=obfuscate&password=" + GameControl.password);

            levelAcheived = ES2.Load<bool>(GameControl.currentDir + "Levels/" + worldID + "_" + levelId 
                + ".es?tag=levelAcheived&encrypt=true&encryptiontype=obfuscate&password=" + GameControl.password);

            //now for ES3

            SaveES3Data();
        }
        else
        {
            //give default values
            SetDefaultValues();
        }

        //stars

        if (ES2.Exists(GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es?tag=starValue"))
        {
            starValue = new List<int>();
            starValue = ES2.LoadList<int>(GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es?tag=starValue");

            SaveES3Stars();
        }
        else
        {
            SetDefaultStars();
        }

        // Reapplies the loaded flags through the setter methods.
        SetLevel();
    }
    #endregion

    #region GET FUNCTIONS

    public bool hasColor(int i)
    {
        if (hasColOne && i == 0)
            return true;
        if (hasColTwo && i == 1)
            return true;
        if (hasColThree && i == 2)
            return true;
        if (hasColFour && i == 3)
            return true;

        return false;
    }

    private void SetStars(List<int> stars)
    {
        // Only values of 0 or more overwrite a slot, so -1 never clears an earned star. For
        // example, {3, -1, -1} merged with {-1, 4, -1} gives {3, 4, -1}. A list longer than
        // starValue throws.
        for (int i = 0; i < stars.Count; i++)
        {
            if (stars[i] >= 0)
                starValue[i] = stars[i];
        }
    }

    public bool hasShape(string shape)
    {
        for (int i = 0; i < shapesNOTToInclude.Count; i++)
        {
            // Exact, case-sensitive match; a listed name makes the shape unavailable.
            if(shapesNOTToInclude[i] == shape)
                return false;
        }

        return true;
    }

    #endregion

    #region SET FUNCTIONS
    internal void LevelUnlocked()
    {
        levelUnlocked = true;
    }

    internal void LevelAcheived(List<int> stars)
    {
        // Compares the incoming list's length with the count of earned slots. With three-slot
        // lists this always holds, since the count is at most 3.
        if (stars.Count >= numberOfStarsAchieved)
        {
            SetStars(stars);
        }

        levelAcheived = true;
    }

    #endregion

    /// <summary>
    /// When passed its own starValue, SetStars writes each value back unchanged, so this only sets
    /// the flags.
    /// </summary>
    private void SetLevel()
    {
        if (levelAcheived)
        {
            LevelAcheived(starValue);
        }
        else if (levelUnlocked)
        {
            LevelUnlocked();
        }


        if (levelUnlocked && levelAcheived)
        {
            LevelUnlocked();
            LevelAcheived(starValue);
        }
    }

    void SetDefaultValues()
    {
        // Only the first level of the first world starts unlocked. Every other level starts locked,
        // and no level starts achieved, whatever a reset save left in these fields.
        levelUnlocked = levelAcheived = false;
        if (levelId == 0 && worldID == 0)
        {
            levelUnlocked = true;
        }

        (this as SavingSystem.SavingScript).ISaveMethod();
    }


    void SetDefaultStars()
    {
        // Three -1 slots; saved to both ES2 and ES3 so the next load finds the star tag.
        starValue = new List<int>();

        for (int i = 0; i < 3; i++)
            starValue.Add(-1);

        ES2.Save(starValue, GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es?tag=starValue");

        SaveES3Stars();
    }

    void SaveES3Stars()
    {
        ES3.Save("starValue", starValue, GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es3", GameControl.GetES3Settings); 
    }

    /// <summary>
    /// Deletes both files but leaves the fields in memory. The next ILoadMethod finds no file and
    /// writes defaults.
    /// </summary>
    void SavingSystem.SavingScript.IResetSave()
    {
        ES2.Delete(GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es");
        ES3.DeleteFile(GameControl.currentDir + "Levels/" + worldID + "_" + levelId + ".es3", GameControl.GetES3Settings);
    }

    /// <summary>
    /// Sets the flag without saving it; a later ISaveMethod persists it.
    /// </summary>
    internal void SetLevelUnlocked(bool unlocked) //LEGACY LEVEL UNLOCK
    {
        levelUnlocked = unlocked;
    }
}

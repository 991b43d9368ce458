/*
 * Keeps two lifetime counters, levels played and flowers collected, in static fields, and saves
 * them with ES2 while mirroring each save into an ES3 file. MStart registers the instance, loads
 * the counters or writes zeros, and finds the WorldManager. The static methods can then be called
 * from anywhere and save through the registered instance. MenuOpen fills the stats panel from the
 * counters and WorldManager, reports the flowers gathered since the last report as an analytics
 * event, then saves.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public abstract class StatsBase : MonoBehaviour , SavingSystem.SavingScript, SavingSystem.SavingAssets
{
    static StatsBase statsBase;
    WorldManager _WM;
    [SerializeField]
    Text totalGameProgressTxt;    
    [SerializeField]
    Image totalGameProgressInage;

    [SerializeField]
    Text worldsCompleteTxt;

    [SerializeField]
    Text levelsPlayedTxt;
    [SerializeField]
    Text flowersCollectedTxt;

    [SerializeField]
    internal GenericUI.GenericUIPanel UIPanel;

    float totalGameProgress { get { return _WM.totalGameProgress; } }

    int worldsComplete { get { return _WM.worldsComplete; } }

    [System.Serializable]
    public struct Stats_PlayerStats
    {
        [SerializeField]
        public int _levelsPlayed;
        [SerializeField]
        public int _flowersCollected;
    }

    /// <summary>
    /// The fields are static so the static increment methods work without a reference. flowersLog
    /// counts flowers since the last analytics event.
    /// </summary>
    static int levelsPlayed, flowersCollected, flowersLog, flowersCollectedThisLevel;
    int lastSavedFlowerCount = -1;

    /// <summary>
    /// This must run before EndOfLevelSave or IncreaseLevelCount, which use statsBase. Loading does
    /// not need _WM, but MenuOpen does.
    /// </summary>
    internal virtual void MStart()
    {
        statsBase = this;
        ILoadMethod();
        _WM = GameObject.Find("LevelSelectState").GetComponent<WorldManager>();
    }

    public string ISaveID
    {
        get { return "StatsManager"; }
    }

    public string ISubFolder
    {
        get { return "PlayerStats"; }
    }

    public void ILoadMethod ()
    {
        // If an ES2 file exists, both tags are read and copied into the ES3 file. Otherwise the
        // counters are zeroed and written.
        if (ES2.Exists (GameControl.currentDir+"StatManager.es"))
        {
            levelsPlayed             = ES2.Load<int> (GameControl.currentDir + "StatManager.es?tag=levelsPlayed");

            flowersCollected         = ES2.Load<int> (GameControl.currentDir + "StatManager.es?tag=flowersCollected");

            SaveES3Data();
        }
        else
            SetDefaultValues ();
    }

    void SaveES3Data() {
        ES3.Save<int>("levelsPlayed", levelsPlayed, GameControl.currentDir + "StatManager.es3");
        ES3.Save<int>("flowersCollected", flowersCollected, GameControl.currentDir + "StatManager.es3");
    }

    internal virtual void MenuOpen ()
    {
        // The progress is treated as a percentage: 75 shows "75%" and gives a fill of 0.75.
        totalGameProgressTxt.text = totalGameProgress.ToString("F0") + "%";
        totalGameProgressInage.fillAmount = totalGameProgress * 0.01f;
        worldsCompleteTxt.text = worldsComplete.ToString() + "/8";
        levelsPlayedTxt.text = levelsPlayed.ToString();
        flowersCollectedTxt.text = flowersCollected.ToString();

        FlowersLogToAnalytics();
        ISaveMethod();

        SaveOnLeaderBoard();
    }

    void SaveOnLeaderBoard() {
        // Records the last flower count seen, so repeated calls with an unchanged count do
        // nothing.
        if (flowersCollected != lastSavedFlowerCount) {
            lastSavedFlowerCount = flowersCollected;
        }
    }

    void FlowersLogToAnalytics() {
        string eventName = "FlowersCollected";

        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters.Add("flowers", flowersLog);

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
        flowersLog = 0;
    }

    internal static void EndOfLevelSave () {
        statsBase.FlowersLogToAnalytics();
        flowersCollectedThisLevel = 0;
        statsBase.ISaveMethod();
    }

    void SetDefaultValues () {
        levelsPlayed = 0;        
        flowersCollected = 0;        

        ISaveMethod();
    }
    
    public void ISaveMethod()
    {
        ES2.Save (levelsPlayed,             GameControl.currentDir + "StatManager.es?tag=levelsPlayed");
        ES2.Save (flowersCollected, GameControl.currentDir + "StatManager.es?tag=flowersCollected");

        SaveES3Data();
    }
    
    /// <summary>
    /// Deletes only the ES2 file, leaving the in-memory counters as they are.
    /// </summary>
    public void IResetSave ()
    {
        ES2.Delete (GameControl.currentDir + "StatManager.es");
    }

    /// <summary>
    /// Nothing is saved here. The new count is written the next time ISaveMethod runs: when the
    /// menu opens, at the end of a level, or when a level is counted.
    /// </summary>
    internal static void IncreaseFlowersCollected()
    {
        flowersCollected++;
        flowersCollectedThisLevel++;

        flowersLog++;
    }

    internal static void IncreaseLevelCount()
    {
        levelsPlayed++;        
        statsBase.ISaveMethod ();
    }

    public object IGetAttributes ()
    {
        Stats_PlayerStats value;

        value._levelsPlayed        = levelsPlayed;
        value._flowersCollected    = flowersCollected;

        return value;
    }

    /// <summary>
    /// obj must be a boxed Stats_PlayerStats, as returned by IGetAttributes, or the cast throws.
    /// </summary>
    public void ISetAttributes (object obj)
    {
        Stats_PlayerStats stats    = (Stats_PlayerStats) obj;
        levelsPlayed               = stats._levelsPlayed;
        flowersCollected           = stats._flowersCollected;
    }
}

/*
 * Exposes debug options set in the inspector as static read-only properties, all backed by the one
 * instance that Awake stores. They cover level and world skipping, a world unlock limit, simulated
 * ads, a purchase flag, star counts, scene loading, progress deletion and a menu type override.
 * Every property reads through that instance, so none can be used before Awake has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ES3Internal;


public class DebugManager : MonoBehaviour {
    private static DebugManager debugger;
    [SerializeField]private bool debugMode;
    [SerializeField] private int skipToWorld;
    [SerializeField] private int skipToLevel;
    [SerializeField] private bool shouldSkipToLevel;
    [SerializeField] private int onlyUnlockToWorld;

    [SerializeField] private bool simulateAdvertisements;
    [SerializeField] private bool jumpToEnding;
    [SerializeField] private bool purchased;
    [SerializeField] private int starCountOnLevels;

    private static bool ShouldSkipToLevelHASSET;

    [SerializeField] private bool shouldNotLoadScene;
    [SerializeField] private bool deletePlayerProgress;

    [SerializeField] private bool overideMenuType;
    [SerializeField] private MenuType menuType;

    /// <summary>
    /// Each getter reads the serialized field live, so a value changed in the inspector during play
    /// shows up on the next read.
    /// </summary>
    public static bool DebugMode {
        get { return debugger.debugMode; }
    }

    public static bool Purchased {
        get { return debugger.purchased; }
    }

    public static bool ShouldSkipToLevel {
        get { return debugger.shouldSkipToLevel; }
    }

    public static int SkipToLevel {
        get { return debugger.skipToLevel; }
    }
    
    public static int SkipToWorld {
        get { return debugger.skipToWorld; }
    }

    public static int OnlyUnlockToWorld {
        get { return debugger.onlyUnlockToWorld; }
    }

    public static bool simulateAds {
        get { return debugger.simulateAdvertisements; }
    }

    public static bool JumpToEnding {
        get { return debugger.jumpToEnding; }
    }

    public static int StarCountOnLevels {
        get { return debugger.starCountOnLevels; }
    }

    public static bool ShouldNotLoadScene {
        get { return debugger.shouldNotLoadScene; }
    }

    public static bool DeletePlayerProgress {
        get { return debugger.deletePlayerProgress; }
    }

    public static bool OverideMenuType {
        get { return debugger.overideMenuType; }
    }

    public static MenuType MenuType {
        get { return debugger.menuType; }
    }


    private void Awake() {
        // If more than one DebugManager wakes, the last Awake wins and every property reads that
        // object's values.
        debugger = this;
    }
}

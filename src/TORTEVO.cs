/*
 * Base component for the tortevo character. It turns clicks on its EventTriggers into a Tapped
 * animation, plays intro, exit and purchase animations, and stores the static keepEyesOpen flag.
 * Start adds one shared PointerClick entry to every trigger, loads the flag, then calls the
 * overridable MStart. The flag is saved to an ES2 file and copied into an ES3 file under
 * GameControl.currentDir; loading falls back to true and writes it when no ES2 file exists.
 * keepEyesOpen is static, so every instance shares it and each instance's Start loads it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TORTEVO : MonoBehaviour, SavingSystem.SavingScript, SavingSystem.SavingAssets
{
    public Animator _Anim;
    public PerlinShake _Shake;

    [SerializeField] Animator _SnowAnim;
    [SerializeField] EventTrigger[] trigger;

    public static bool keepEyesOpen = true;

    protected bool setAchievement = false;

    void Start()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerClick
        };
        // The single Entry object is added to all triggers, so one listener serves every trigger.
        entry.callback.AddListener(delegate { PointerClicked(); });

        for (int i = 0; i < trigger.Length; i++)
        {
            trigger[i].triggers.Add(entry);
        }


        (this as SavingSystem.SavingScript).ILoadMethod();
        MStart();


    }



    protected virtual void MStart()
    {
    }

    #region Saving&LoadingFunctionality

    public string ISaveID => "tortevoEyesOpen";
    public string ISubFolder => "tortevo_Data";

    [System.Serializable]
    public struct TortevoData
    {
        [SerializeField]
        public bool _keepEyesOpen;
    }

    #endregion

    #region NOTPERSISTED

    internal void PointerClicked()
    {
        _Anim.SetTrigger("Tapped");

        // SetReward is empty here; subclasses can override it and set setAchievement to stop
        // further calls.
        if (!setAchievement)
            SetReward();
    }

    protected virtual void SetReward() { }

    internal void PurchasedAnim()
    {
        _Anim.SetTrigger("Purchased");
    }

    internal virtual void StartInGame(int worldNUm, int LevelNum)
    {
        _Anim.SetTrigger("Tortevo_Intro");
    }

    internal void SetSnow(bool setSnow)
    {
        _SnowAnim.SetBool("ShowSnow", setSnow);
    }

    #endregion

    #region Saving

    internal virtual void Lost()
    {
        _Anim.SetTrigger("ExitLost");
    }

    internal virtual void Won()
    {
        _Anim.SetTrigger("ExitWon");
    }

    internal void ToMenu()
    {
        _Anim.SetTrigger("ExitToMenu");
    }

    internal void CompletedGameEyesSet(bool completedGame)
    {
        bool eyes = false;
        // Eyes open only when the game is completed and keepEyesOpen is set; the flag is saved
        // before the animator bool changes.
        if (completedGame && keepEyesOpen)
        {
            eyes = true;
        }
        (this as SavingSystem.SavingScript).ISaveMethod();
        _Anim.SetBool("eyesOpen", eyes);
    }

    void SavingSystem.SavingScript.ISaveMethod()
    {

        ES2.Save<bool>(keepEyesOpen, GameControl.currentDir + "Tortevo/eyes.es");

        SaveES3Data();


    }

    void SavingSystem.SavingScript.ILoadMethod()
    {
        if (ES2.Exists(GameControl.currentDir + "Tortevo/eyes.es"))
        {
            // An existing ES2 value is copied into the ES3 file on every load.
            keepEyesOpen = ES2.Load<bool>(GameControl.currentDir + "Tortevo/eyes.es");
            SaveES3Data();
        }
        else
        {
            SetDefaultValues();
        }
    }

    void SaveES3Data()
    {
        ES3.Save<bool>("keepEyesOpen", keepEyesOpen, GameControl.currentDir + "Tortevo/eyes.es3");
    }

    void SetDefaultValues()
    {
        keepEyesOpen = true;
        (this as SavingSystem.SavingScript).ISaveMethod();


    }

    void SavingSystem.SavingScript.IResetSave()
    {
        // Deletes both stores; the in-memory keepEyesOpen keeps its current value.
        ES2.Delete(GameControl.currentDir + "Tortevo/eyes.es");
        ES3.DeleteFile(GameControl.currentDir + "Tortevo/eyes.es3");
    }

    public object IGetAttributes()
    {
        return new TortevoData
        {
            _keepEyesOpen = keepEyesOpen
        };
    }

    public void ISetAttributes(object obj)
    {
        TortevoData attribute = (TortevoData)obj;
        keepEyesOpen = attribute._keepEyesOpen;
    }

    #endregion
}

/*
 * Drives one button of the world and level selection screen. MStart wires its text key, image,
 * animator and dream callback. LevelOpen then rebuilds every visual for world mode or level mode
 * (animator buttonMode 0 or 1) from purchase, completion, unlock and star data.
 * ActivateTempUnlocked and AfterLevelAcheived store unlockedButWaiting, which later LevelOpen
 * calls read to keep the lock shown and the plants hidden. The remaining methods fire animator
 * triggers and toggle lock, petal and plant objects for unlock and completion sequences.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorldSelectionBTNPrefab : MonoBehaviour
{
    public Text _WorldText;
    public Animator _Anim;
    Button _Button;
    public bool setToOpen;
    [SerializeField] Image worldImage;
    [SerializeField] GameObject _LevelCompleted;
    [SerializeField] GameObject _Unlocked;
    [SerializeField] GameObject _unPurchased;

    [SerializeField] CanvasGroup frame;

    [SerializeField] GameObject worldFlowerless;
    [SerializeField] GameObject wordldWithFullFlowers;
    [SerializeField] GameObject[] dreamOutlines;

    [SerializeField] Transform dreamGameObject;
    [SerializeField] Transform dreamRotation;
    [SerializeField] UnityEngine.UI.Image dreamIcon;
    [SerializeField] UnityEngine.UI.Button dreamButton;

    [SerializeField] Image ring;

    [SerializeField] GameObject[] completedPetals;
    [SerializeField] GameObject completedPetalsDefault;

    [SerializeField] CanvasGroup cG;
    [SerializeField] ParticleSystem worldUnlockPs;

    public Color defaultPetalWhite;
    public Color defaultRingWhite;

    /// <summary>
    /// Star count from the last LevelOpen, forced to 3 for a three-star world; read by
    /// TurnOnLevelState and AfterLevelAcheived.
    /// </summary>
    int savedStarCount = 0;

    /// <summary>
    /// Set in MStart and called by DreamButtonPressed with the dream button and the current dream.
    /// </summary>
    System.Action<Button, LevelDream> _dreamToWatch;

    public PlaySoundChild _SFX;

    internal void MStart(Button button,string worldNumValue, Sprite img ,int worldNum, System.Action<Button, LevelDream> dreamToWatch)
    {
        // UpdateKey appends only on its first call, so a later MStart leaves the text key
        // unchanged.
        _WorldText.GetComponent<DelayLocalisedText>().UpdateKey(worldNum.ToString());
        _Button = button;
        worldImage.sprite = img;
        _Anim.SetInteger("worldNum",worldNum);
        _Anim.SetInteger("buttonMode", 0);

        _dreamToWatch = dreamToWatch;
        dreamButton.onClick.AddListener(delegate { DreamButtonPressed(); });
    }

    internal void DreamButtonPressed()
    {
        // Acts only while the dream is visible and clickable. The button is disabled before the
        // callback, so repeated presses fire it once; it is re-enabled by the callback or by a
        // later ShowDream.
        if (dreamGameObject.gameObject.activeInHierarchy && dreamButton.interactable)
        {
            dreamButton.interactable = false;
            _dreamToWatch(dreamButton, _dream);
        }
    }

    internal void LevelOpen(bool purchased = false, bool complete = false, bool unlocked = false, WorldManager.WorldBtnMode mode = WorldManager.WorldBtnMode.World, LevelDream dream = null, int numberOfStars = 0, bool threeStarWorld = false, Color worldBtnCol = default(Color), Color worldBtnColPetals = default(Color))
    {
        //Turn off petals
        for (int i = 0; i < completedPetals.Length; i++)
        {
            // Each call first hides petals, particles and both plants, so nothing from the
            // previous state stays visible.
            completedPetals[i].SetActive(false);
        }

        if (worldUnlockPs.isPlaying)
        {
            worldUnlockPs.Stop();
        }

        //Turn off default petals and plant
        completedPetalsDefault.SetActive(false);
        worldFlowerless.SetActive(false);
        wordldWithFullFlowers.SetActive(false);

        //Set frame alpha
        if (!unlocked)
        {
            // 0.4 dims a locked frame; in world mode the complete-or-unpurchased branch below sets
            // it back to 1.
            frame.alpha = 0.4f;
        }
        else
        {
            frame.alpha = 1;
        }
        savedStarCount = numberOfStars;

        //Bools for animator
        _Anim.SetBool("purchased", purchased);
        _Anim.SetBool("unlocked", unlocked);
        _dream = dream;
        if (mode == WorldManager.WorldBtnMode.World)
        {
            _Anim.SetInteger("buttonMode", 0);
            _WorldText.gameObject.SetActive(true);

            if (purchased)
            {
                HasPurchased();
            }
            else
            {
                _unPurchased.SetActive(true);
            }
            
            // A purchased, incomplete world shows Unlocked or Lock according to unlocked, while
            // complete or unpurchased worlds hide both. In either case a waiting unlock shows only
            // the lock.
            if (!complete & purchased)
            {
                if (!unlockedButWaiting)
                {
                    _Unlocked.SetActive(unlocked);
                    _Lock.SetActive(!unlocked);
                }
                else
                {
                    _Lock.SetActive(true);
                }
            }
            else
            {
                if (!unlockedButWaiting)
                {
                    _Lock.SetActive(false);
                    _Unlocked.SetActive(false);
                }
                else
                {
                    _Lock.SetActive(true);
                }
                frame.alpha = 1;
            }

            // Three-star worlds use the supplied colours and the full-flower plant; other worlds
            // use the default whites and the flowerless plant. Neither plant is shown while an
            // unlock is waiting.
            if (threeStarWorld)
            {
                savedStarCount = 3;
                if (!unlockedButWaiting)
                {
                    wordldWithFullFlowers.SetActive(true);
                }
                LineColour(worldBtnCol, .5f);
                PetalColour(worldBtnColPetals, .5f, wordldWithFullFlowers);
            }
            else
            {
                LineColour(defaultRingWhite, .2f);
                PetalColour(defaultPetalWhite, .2f, worldFlowerless);
                if (!unlockedButWaiting)
                {
                    worldFlowerless.SetActive(true);
                }
               
            }

            HideDream();
        }
        else
        {
            _Anim.SetInteger("buttonMode", 1);
            _unPurchased.SetActive(false);

            //Change Level Text
            _WorldText.gameObject.SetActive(unlocked);

            // With no objects passed, only the default petal is recoloured.
            PetalColour(defaultPetalWhite, .2f);
            // Maps stars to a petal index: 1 star gives 0, 2 gives 1, 3 or more gives 2. Zero or
            // fewer shows the default petal instead.
            int petal = Mathf.Clamp(numberOfStars - 1, 0, 2);

            if (numberOfStars <= 0)
            {
                completedPetalsDefault.SetActive(true);
            }
            else
            {
                completedPetals[petal].SetActive(true);
            }

            // Three or more stars colour the dream outlines with the game's level ring colour.
            if (numberOfStars >= 3){
                LineColour(GameColours._GameColours.levelRingColour, .5f, dreamOutlines);
            }
            else
            {
                LineColour(defaultRingWhite, .2f, dreamOutlines);
            }

            // The dream group stays dimmed to 0.4 until the level is complete.
            if (!complete)
            {
                DreamAlpha(0.4f, 0.2f);
                _Unlocked.SetActive(unlocked);
                _Lock.SetActive(!unlocked);
            }
            else
            {
                DreamAlpha(1, 0.2f);
                _Unlocked.SetActive(false);
                _Lock.SetActive(false);
            }
            ShowDream(dream, complete);
        }
        // The completed badge follows complete in both modes.
        _LevelCompleted.SetActive(complete);
    }

    public void PlaySoundClip(int soundID)
    {
        PlaySoundChild.PlayStaticSFXClip(soundID, true);
    }

    private void LineColour(Color col, float time, params GameObject[] rings)
    {
        // A call with no rings gets an empty params array, so only the main ring is coloured; the
        // early return happens only when a null array is passed explicitly.
        ring.GetComponent<Image>().color = col;

        if (rings == null)
        {
            return;
        }
        for (int i = 0; i < rings.Length; i++)
        {
            rings[i].GetComponent<Image>().color = col;
        }
    }
    private void PetalColour(Color col, float time, params GameObject[] rings)
    {
        // Always recolours the default petal, then the Image of each object given.
        completedPetalsDefault.GetComponent<Image>().color = col;
        for (int i = 0; i < rings.Length; i++)
        {
            rings[i].GetComponent<Image>().color = col;
        }
    }

    private void DreamAlpha(float alpha,float time)
    {
        cG.alpha = alpha;
    }

    private void AlphaUpdate(float val)
    {

        cG.alpha = val;
    }

    LevelDream _dream;
    /// <summary>
    /// Shows the dream only when one is given, and makes it clickable only once the level is
    /// complete. The holder turns by the negative dream angle, and the icon is reset to zero world
    /// rotation so it stays upright.
    /// </summary>
    private void ShowDream(LevelDream dream,bool complete)
    {
        if (dream != null)
        {
            dreamButton.interactable = complete;
            dreamRotation.eulerAngles = new Vector3(0, 0, -dream.angle);
            dreamIcon.sprite = dream.dreamButtonIcon;
            dreamIcon.transform.eulerAngles = new Vector3(0, 0, 0);
            dreamGameObject.gameObject.SetActive(true);
        }
        else
        {
            HideDream();
        }
    }

    private void HideDream()
    {
        dreamGameObject.gameObject.SetActive(false);
        dreamButton.interactable = false;
    }

    public GameObject _Lock;
    /// <summary>
    /// While true, LevelOpen keeps the lock visible and the plants hidden.
    /// </summary>
    bool unlockedButWaiting;
    private void HideWorldButtons()
    {
        // A button with setToOpen set stays visible and clickable when the others hide.
        if (setToOpen == false)
        {
            _Anim.SetTrigger("HideButton");
            _Button.interactable = false;
        }
    }
    private void ShowWorldButtons()
    {
        _Anim.SetTrigger("Normal");
        _Button.interactable = true;
    }

    internal void ShowLevel()
    {
        _Anim.SetTrigger("ShowLevel");
    }

    internal void ShowLWorld()
    {
        _Anim.SetTrigger("ShowWorld");
    }

    internal void HasPurchased()
    {
        // A null material makes the image fall back to the default UI material.
        worldImage.material = null;
        _unPurchased.SetActive(false);
    }

    internal void JustCompleted()
    {
        _Anim.SetTrigger("JustCompleted");
        PlaySoundChild.PlayStaticSFXClip(31, true);
    }

    internal void JustUnlocked()
    {
        _Lock.SetActive(true);
        _Anim.SetTrigger("JustUnlocked");
        PlaySoundChild.PlayStaticSFXClip(32, true);
    }

    public void TurnOffLockedState()
    {
        _Lock.SetActive(false);
    }

    public void TurnOnLevelState()
    {
        // Shows only the petal for the saved count: 2 stars turns on index 1 and turns off 0 and
        // 2. A count of 0 leaves the petals as they are, and a count above 3 turns all three off.
        // Expects at least three petals.
        if (savedStarCount > 0)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == savedStarCount - 1)
                {
                    completedPetals[i].SetActive(true);
                }
                else
                {
                    completedPetals[i].SetActive(false);
                }
            }
        }
    }

    public GameObject smallLockIcon;

    public void ActivateTempUnlocked(bool unlocked, bool worldCondition)
    {
        // Stored for the next LevelOpen call.
        unlockedButWaiting = worldCondition;

        if (!unlocked)
        {
            // Disables the Text component rather than its GameObject, so LevelOpen's SetActive on
            // the text doesn't undo this.
            _WorldText.enabled = false;
            _Unlocked.SetActive(false);
            _Lock.SetActive(true);
            for (int i = 0; i < completedPetals.Length; i++)
            {
                completedPetals[i].SetActive(false);
            }
        }
        else
        {
            _WorldText.enabled = true;
            _Unlocked.SetActive(true);
            _Lock.SetActive(false);
        }
    }

    internal void AfterLevelAcheived(bool achieved, bool fromLevel, bool worldCondition, bool check)
    {
        unlockedButWaiting = worldCondition;

        // Picks the plant from savedStarCount: exactly 3 shows full flowers, and any other count
        // shows the flowerless plant.
        if (check)
        {
            if (savedStarCount == 3)
            {
                wordldWithFullFlowers.SetActive(true);
            }
            else
            {
                worldFlowerless.SetActive(true);
            }
        }
      
        // When not achieved, the big lock shows and the completed badge follows check. The unlock
        // particles play only when the call comes neither from a level nor under a world
        // condition.
        if (!achieved)
        {
            smallLockIcon.gameObject.SetActive(false);
            _Lock.SetActive(true);
            _LevelCompleted.SetActive(check);

            if (!fromLevel && !worldCondition)
            {
                worldUnlockPs.Play();
            }
        }
        else
        {
            smallLockIcon.gameObject.SetActive(true);
            _Lock.SetActive(false);
            _LevelCompleted.SetActive(true);
        }
        
    }

    public bool CheckLocked()
    {
        // activeSelf reads the lock's own flag, so a lock under an inactive parent still counts as
        // locked.
        return _Lock.activeSelf;

    }
}

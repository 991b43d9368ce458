/*
 * Drives one goal statue: its animator, its count text, and its colour and ice completion flags.
 * maxGoal holds the real remaining count and changes through UpdateGoalValue, while temptGoal is
 * the displayed number and falls in UpdateGoalValueWobble. The statue is complete only when
 * colorComplete and iceComplete are both true, and the completion sound is played by whichever of
 * the two finishes last. AutoWin is registered with the RoundManager through MStart and can force
 * completion after a delay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GoalCounter : MonoBehaviour
{
    
    public Animator _AnimNew;
    public Text goalText;

	internal bool iceComplete = true;

	public bool colorComplete;

	[SerializeField]
	ParticleSystem _icePS;

	[SerializeField]
	FlowerSpawnLogic _FlowerSpawnL;

	internal bool isAciveInGame;

	private int maxGoal;

	public int MaxGoal
	{
		get { return maxGoal; }
		private set { maxGoal = value; }
	}

	private int temptGoal;

    public void SetGoalValue(int value)
    {
        maxGoal = value;
		temptGoal = value;

		if (Game.IsPlayingTutorial)
        {
			goalText.gameObject.SetActive(false);
        }
		else
        {
			goalText.gameObject.SetActive(true);
		}

		tutComplete = false;
		goalText.text = maxGoal + "";
    }

    internal void UpdateGoalValue(int val)
    {
		if (isAciveInGame)
		{
			// Once the count reaches zero outside the tutorial, the statue is marked as
			// colour-complete. The sound is delayed 0.5s, and only if the ice is already gone;
			// otherwise ColourIceComplete plays it.
			MaxGoal += val;

			if (MaxGoal <= 0 && Game.IsPlayingTutorial == false)
			{
				_AnimNew.SetTrigger("complete");
				_AnimNew.SetBool("isObj", false);

				colorComplete = true;

				if (iceComplete)
				{
					Invoke("PlayCompleteSound", 0.5f);
                }
			}
		}
	}

	/// <summary>
	/// This is static, so one tap on any statue sets it for every counter.
	/// </summary>
	static bool statueTapped;

	public void SetAchievment()
    {
		_AnimNew.SetTrigger("tap");
		PlaySound(39);

		if (statueTapped == false)
        {
			statueTapped = true;
        }
    }

	void PlayCompleteSound()
    {
		PlaySoundChild.PlayStaticSFXClip(52);
    }
	public void PlaySound(int sound)
	{
		PlaySoundChild.PlayStaticSFXClip(sound);
	}

	internal void UpdateGoalValueWobble(int val = -1)
	{
		StatsBase.IncreaseFlowersCollected();

		_FlowerSpawnL.SpawnOneFlower();
        // The pending stop is cancelled first, so a burst of collections keeps the wobble running
        // until 0.3s after the last one.
        CancelInvoke("StopScoreWobble");
        _AnimNew.SetBool("scoreIncrease", true);
        Invoke("StopScoreWobble", 0.3f);

		// For example, a displayed count of 3 with val -1 shows "2", and a count of 1 falls to 0
		// and clears the text.
		temptGoal += val;
		if (temptGoal > 0)
        {
			goalText.text = "" + temptGoal;
		}
		else
        {
			goalText.text = "";
        }
    }

    void StopScoreWobble()
    {
        _AnimNew.SetBool("scoreIncrease", false);
    }

	RoundManager _RM;

	internal void MStart(RoundManager rm)
    {
		_RM = rm;
		_RM.AddAutoWin(AutoWin);
    }

	// Use this for initialization
	void Start () {

		// A PointerDown entry is added to the object's EventTrigger, so that component must be on
		// the same object.
		EventTrigger trigger = gameObject.GetComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
		trigger.triggers.Add(entry);



	}
	public void OnPointerDownDelegate(PointerEventData data)
	{
	}



    internal void ColourIceComplete()
    {
        // This runs only once, while ice remains. The sound plays here only if the colour target
        // was already met.
        if (iceComplete == false)
        {
            _AnimNew.SetBool("inIce", false);
            iceComplete = true;
			_icePS.Play();

			if (colorComplete)
			{
				PlayCompleteSound();
			}

		}
    }

	bool tutComplete;

	public bool TutComplete
    {
        get
        {
			return tutComplete;
        }
    }

	void AutoWin(float time)
    {
		// won is captured before both flags are forced true, so goals that were already finished
		// get no second completion animation. Unfinished active goals finish after the given
		// delay.
		bool won = colorComplete && iceComplete;
		iceComplete = true;
		colorComplete = true;

		if (isAciveInGame && !won)
        {
			if (MaxGoal >= 0 && TutComplete == false)
            {
				Invoke(nameof(ActivateTutorialWin), time);
            }
        }
    }

    internal void ActivateTutorialWin()
    {
		colorComplete = true;
		tutComplete = true;

		PlayCompleteSound();

		_AnimNew.SetTrigger("complete");
		_AnimNew.SetBool("isObj", false);
	}

	internal void ShowText()
    {
		goalText.gameObject.SetActive(true);
		// Adding zero re-runs the completion check without changing the count, so a goal already
		// at zero plays its completion.
		UpdateGoalValue(0);
	}
}

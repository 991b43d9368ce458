/*
 * Tracks the goal statues of a round, each a GoalCounter held in _Goals and indexed by colour.
 * ObjShow sets up each statue for a level, and the counters are then brought down through
 * UpdateGoalText while ColourIceComplete clears ice. isComplete and GetRemainingGoalCol read the
 * shared flags isAciveInGame, colorComplete and iceComplete to judge progress. ArrangeStatues
 * hands the RoundManager to every counter so that an auto-win can finish them, and ResetLevel
 * plays the exit animation on the active statues after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Goal : MonoBehaviour
{
    [SerializeField]
    internal GoalCounter[] _Goals;

    Vector3[] OriginalStatueLocs;

    [SerializeField]
    private RoundManager rm;

    [SerializeField]
    FlowerStarManager fsm;

    private void Awake()
    {
        // The array holds four positions, and each goal's RectTransform local position is stored
        // at that goal's index.
        OriginalStatueLocs = new Vector3[4];

        for (int i = 0; i < _Goals.Length; i++)
        {
            OriginalStatueLocs[i] = _Goals[i].gameObject.GetComponent<RectTransform>().localPosition;
        }
    }

    internal int GetRemainingGoals(int goalNum)
    {
        return _Goals[goalNum].MaxGoal;
    }

    public void ArrangeStatues()
    {
        for (int i = 0; i < _Goals.Length; i++)
        {
            _Goals[i].MStart(rm);
        }
    }

    public void ResetLevel(float waitingTime=0)
    {
        StartCoroutine(DelayHideStatues(waitingTime));
    }

    IEnumerator DelayHideStatues(float waitingTime=0)
    {
        yield return new WaitForSeconds(waitingTime);
        for (int i = 0; i < _Goals.Length; i++)
        {
            if (_Goals[i].isAciveInGame)
            {
                _Goals[i]._AnimNew.SetTrigger("exit");
            }
        }
    }

    /// <summary>
    /// Animator flags and triggers are cleared first so nothing left over from the previous level
    /// carries into the new intro. A statue is in play when it has a colour target or is frozen.
    /// With goalMax 0 and inIce true it is an ice-only goal: its colour counts as done and no
    /// number is shown.
    /// </summary>
    internal void ObjShow (int goalNum, int goalMax, bool throwsCol, bool inIce)
    {
        _Goals[goalNum]._AnimNew.SetBool("inIce", false);
        _Goals[goalNum]._AnimNew.SetBool("isObj", false);

        _Goals[goalNum]._AnimNew.ResetTrigger("complete");
        _Goals[goalNum]._AnimNew.ResetTrigger("intro");

        _Goals[goalNum].goalText.text = "";

        _Goals[goalNum].iceComplete = !inIce;

        if (throwsCol || inIce)
        {
            _Goals[goalNum].isAciveInGame = true;
            _Goals[goalNum].iceComplete = !inIce;
            if (goalMax <=0)
                {
                    _Goals[goalNum].colorComplete = true;
                    _Goals[goalNum]._AnimNew.SetBool("inIce", inIce);
                    _Goals[goalNum]._AnimNew.SetBool("isObj", false);
                    _Goals[goalNum]._AnimNew.SetTrigger("intro");
                    _Goals[goalNum].goalText.text = "";
                }
            else
                {
                    _Goals[goalNum].colorComplete = false;
                    _Goals[goalNum]._AnimNew.SetBool("inIce", inIce);
                    _Goals[goalNum]._AnimNew.SetBool("isObj", true);

                    _Goals[goalNum]._AnimNew.SetTrigger("intro");
                    _Goals[goalNum].SetGoalValue(goalMax);
                }

        }
        else
        {
            _Goals[goalNum].colorComplete = true;
            _Goals[goalNum].isAciveInGame = false;
        }
    }

    internal void UpdateGoalText(int val)
    {
        // The count is lowered by one only while it is above zero, so extra matches after
        // completion have no effect.
        if (_Goals[val].MaxGoal > 0)
        {
            _Goals[val].UpdateGoalValue(-1);
        }
    }

    internal void ColourIceComplete(int col)
    {
        _Goals[col].ColourIceComplete();
    }

    /// <summary>
    /// Inactive goals and finished goals both count as complete. An unfinished goal adds its
    /// MaxGoal to the remaining total, which is zero for an ice-only goal. For example, three goals
    /// are done and one has 6 left: numberComplete is 3 and the remaining total is 6, so
    /// ReducePickedNumbers runs and false is returned. The level is won only when all four are
    /// complete outside the tutorial.
    /// </summary>
    internal bool isComplete()
    {
        int numberComplete = 0;
        int numberRemainingTasks  = 0;
        for (int i = 0; i < _Goals.Length; i++)
        {
            if (!_Goals[i].isAciveInGame)
            {
                numberComplete += 1;
            }
            else if ((_Goals[i].MaxGoal > 0 && !_Goals[i].colorComplete) || !_Goals[i].iceComplete)
            {
                numberRemainingTasks += _Goals[i].MaxGoal;
            }
            else
            {
                numberComplete += 1;
            }
        }
        if (numberComplete>=3 && numberRemainingTasks<=10)
        {
            fsm.ReducePickedNumbers();
        }
         

        if (numberComplete == 4 && Game.IsPlayingTutorial == false)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The result is the highest index of an unfinished active goal, or -1 if there is none. The
    /// ref counter is added to, not reset, so the caller must start it at zero.
    /// </summary>
    internal int GetRemainingGoalCol(ref int numberOfGoalsRemaining)
    {
        int goalColourReturn = -1;
        for (int i = 0; i < _Goals.Length; i++)
        {
            if (_Goals[i].isAciveInGame == true)
            {
                if (_Goals[i].colorComplete == false || _Goals[i].iceComplete == false)
                {
                    goalColourReturn = i;
                    numberOfGoalsRemaining += 1;
                }
            }
        }
        return goalColourReturn;
    }

    internal void OpenEyes(int colourX)
    {
        if (_Goals[colourX].isAciveInGame)
        {
            _Goals[colourX]._AnimNew.SetBool("eyesOpen", true);
        }
    }

    internal void CloseEyes()
    {
        for (int i = 0; i < _Goals.Length; i++)
        {
            if (_Goals[i].isAciveInGame)
            {
                _Goals[i]._AnimNew.SetBool("eyesOpen", false);
            }
        }
    }

    internal void ShowText()
    {
        for (int i = 0; i < _Goals.Length; i++)
        {
            _Goals[i].ShowText();
        }
    }

    /// <summary>
    /// This only runs ActivateTutorialWin on the goal whose index equals XManager.lastColour, if
    /// that index is in range.
    /// </summary>
    internal void CompleteOne()
    {
        for (int i = 0; i < _Goals.Length; i++)
        {
            if (i == XManager.lastColour)
            {
                _Goals[i].ActivateTutorialWin();
                return;
            }
        }
    }
}

/*
 * Tracks progress for a level's round: swipes, bubbles popped, shapes made, and glass broken in
 * total and per colour. It also decides when the round is won or lost. Targets come from the first
 * round entry of the RoundManager's chosen level, cast to whichever feature type each target
 * needs. ShapeSwiped decrements the UI swipe counter and calls CheckShapeCount. That starts a
 * coroutine which waits for scoring and pending counter updates, then fails the level if no swipes
 * remain and the goal is unmet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class RoundManagerChecks : MonoBehaviour
{
    //this class keeps track on the amount of swipes / baloon popping / et cetra.
    [SerializeField]
    private RoundManager _RM;
    [SerializeField]
    internal UISwipeCounter _SwipeCounter;
    internal int NUmberOfShapeMade;
    internal int NumberOfBubblesPopped;
    internal int NumberOfGlassBrocken;
    private int totalSwipes;

    /// <summary>
    /// Indexed by colour and sized for four, so RemoveGlass accepts col 0 to 3 only.
    /// </summary>
    internal int[] numberOfGlassBrockenByCol = new int[4];

    internal int swipeCount { get { return _SwipeCounter.SwipeCount; } }

    internal LevelStat chosenLevel { get { return _RM.chosenLevel; } }
    internal LevelStat.difficulty Difficulty { get { return chosenLevel.Difficulty; } }
    private int TotalStartingSwipes { get {return ((LevelStatManager.DefeatConditions)chosenLevel.rounds[0]).swipeCount;}}
    /// <summary>
    /// Example: 5 bubbles to pop and 20 starting swipes give 5 times the BubbleScore value plus 20.
    /// </summary>
    public int MaxMoves { get { return (NumberOfBubblesToPop * (int)PopScore.BubbleScore) + TotalStartingSwipes; } }
    public int NumberOfBubblesToPop { get { return ((LevelStatManager.BubbleFeature)chosenLevel.rounds[0]).numberOfBubblesToPop; } }
    public int NumberOfGlassToBreak { get { return ((LevelStatManager.GlassFeature)chosenLevel.rounds[0]).numberOfGlass; } }

    public bool ColorTargetsRemaining(out int goalCol)
    {
        int remainingCol = 0;
        goalCol = _RM._Goal.GetRemainingGoalCol(ref remainingCol);
        // True only when the goal returns a valid colour index and exactly one colour remains;
        // goalCol is set either way.
        if (goalCol > -1 && remainingCol == 1)
        {
            return true;
        }
        return false;
    }

    public int GetNumberOfGlassToBreakPerCol(int col) { return ((LevelStatManager.GlassFeature)chosenLevel.rounds[0]).numberOfGlassPerColours[col]; }

    public void UpdateShapesMadeText(int shapesMade)
    {
        NUmberOfShapeMade += shapesMade;
    }

    private bool acheivedLevel()
    {
        // Besides testing completion, this marks the RoundManager as ending, so every passing
        // check has that side effect.
        if (_RM._Goal.isComplete() && !Game.IsPlayingTutorial && NumberOfGlassToBreak - NumberOfGlassBrocken <= 0)
        {
            _RM.IsInEndProcess = true;
            return true;
        }
        return false;
    }

    internal void RemoveBubble() {
        NumberOfBubblesPopped++;
    }

    internal void ShapeSwiped() {
        totalSwipes++;
        _SwipeCounter.UpdateValue(-1,false,0,_RM._Game._XManScript_.roundRewarding);
                CheckShapeCount();
    }

    internal void RemoveGlass(int col) {        
        NumberOfGlassBrocken++;
        numberOfGlassBrockenByCol[col]++;

        if(GetNumberOfGlassToBreakPerCol(col)-numberOfGlassBrockenByCol[col] <= 0) {
            _RM._Goal.ColourIceComplete(col);
        }
    }

    IEnumerator ShapeCountComplete(float time = 0f)
    {
        // Waits a frame, then for the score and any queued swipe-counter updates, so the swipe
        // count read below is settled.
        yield return new WaitForEndOfFrame();
        yield return new WaitUntil(() => Score.ReadyToCheckScore);
        yield return new WaitWhile(() => _SwipeCounter.waitingForSwipeCounter > 0);
        //if we have exhausted our shapes available.
        if (!acheivedLevel()  && swipeCount <= 0 && !_RM.tutorialMode)
        {
            _RM.StartCoroutine(_RM.LevelFailed(true, false, false));           
        }        
        yield return null;
    }

    internal void CheckAchievedLevel(bool saveAnalytics = true)
    {
        if (acheivedLevel())
        {
            _RM.StartCoroutine(_RM.LevelComplete(saveAnalytics));
        }
    }

    /// <summary>
    /// Clears glass counts and pending counter work only; bubbles, shapes and total swipes keep
    /// their values.
    /// </summary>
    internal void ResetLevelStats() {
         NumberOfGlassBrocken = 0;
        _SwipeCounter.waitingForSwipeCounter = 0;
         for(int i = 0; i < numberOfGlassBrockenByCol.Length; i++) {
             numberOfGlassBrockenByCol[i] = 0;
         }
    }

    private void AutoWinRound() {
        NumberOfBubblesPopped = NumberOfBubblesToPop;
        NumberOfGlassBrocken = NumberOfGlassToBreak;
        for(int i = 0; i < numberOfGlassBrockenByCol.Length; i++) {
            numberOfGlassBrockenByCol[i] = GetNumberOfGlassToBreakPerCol(i);
        }
    }

    void Start(){
        // Hands AutoWinRound to the RoundManager, which sets every counter to its target so the
        // glass condition passes.
        _RM.SetAutoWinRound(AutoWinRound);
    }

	internal void CheckShapeCount()
	{
		if (swipeCount <= 1 && !acheivedLevel())
		{
			StartCoroutine(ShapeCountComplete(1.5f));
		}		
	}
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The swipes left in the round. A change is shown after its delay (a bubble's swipes arrive once its
/// pop has played), and waitingForSwipeCounter counts the changes still on their way, so the end
/// checks can wait for them.
/// </summary>
public class UISwipeCounter : MonoBehaviour
{
    [SerializeField] private Text countText;
    [SerializeField] private Animator _Anim;

    public int SwipeCount;
    public int waitingForSwipeCounter;

    internal void SetCounter(int count)
    {
        StopAllCoroutines();
        waitingForSwipeCounter = 0;
        SwipeCount = count;
        countText.text = SwipeCount.ToString();
    }

    /// <summary>
    /// setValue makes change the new count instead of a difference. During the round reward the
    /// counter plays the reward step rather than the spend or gain.
    /// </summary>
    internal void UpdateValue(int change, bool setValue, float delay, bool roundRewarding)
    {
        waitingForSwipeCounter++;
        StartCoroutine(ChangeValue(change, setValue, delay, roundRewarding));
    }

    IEnumerator ChangeValue(int change, bool setValue, float delay, bool roundRewarding)
    {
        yield return new WaitForSeconds(delay);
        SwipeCount = Mathf.Clamp(setValue ? change : SwipeCount + change, 0, int.MaxValue);
        countText.text = SwipeCount.ToString();
        _Anim.SetTrigger(roundRewarding ? "reward" : change < 0 ? "spend" : "gain");
        waitingForSwipeCounter--;
    }
}

using UnityEngine;

/// <summary>
/// The tutorial hand overlay. TutorialHighlight and XLineTut move the hand over the cells and line
/// points; shown, it plays its tap or swipe move on its animator.
/// </summary>
public class UITutorial : MonoBehaviour
{
    public Transform hand;
    [SerializeField] Animator _HandAnim;

    internal void ShowHandTap()
    {
        ShowHand("Tap");
    }

    internal void ShowHandSwipe()
    {
        ShowHand("Swipe");
    }

    /// <summary>
    /// Brings the overlay back too, in case HandFinished put it away.
    /// </summary>
    private void ShowHand(string move)
    {
        gameObject.SetActive(true);
        hand.gameObject.SetActive(true);
        _HandAnim.Play(move);
    }

    internal void Hidehand()
    {
        hand.gameObject.SetActive(false);
    }

    /// <summary>
    /// The tutorial is over: the hand and its overlay go away.
    /// </summary>
    internal void HandFinished()
    {
        Hidehand();
        gameObject.SetActive(false);
    }
}

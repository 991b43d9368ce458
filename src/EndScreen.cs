using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// THIS CLASS IS ONE OF THE MAIN CLASSES IN THE GAME,IT MANAGES THE TWO SCREENS THAT OPEN AFTER A SUCCESSFUL AND FAILED ATTEMPTS OPERATION IN-GAME.
///<para>RESTART, NEXT AND BACK ARE ALL CONTROLLED IN THIS CLASS. </para>
/// </summary>
public class EndScreen : MonoBehaviour
{
    [SerializeField] Animator _Anim;
    CanvasGroup canvasGroup;
    private void Start()
    {
        // A CanvasGroup must sit on the same object. The screen starts out non-interactive and
        // lets clicks pass through.
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        SetCanvasGroup(false);
    }

    internal virtual void ShowScreen()
    {
        _Anim.SetBool("show", true);
        // The animator drives the visuals, and the CanvasGroup controls whether the screen takes
        // input.
        SetCanvasGroup(true);
    }

    void SetCanvasGroup(bool val)
    {
        canvasGroup.interactable = val;
        canvasGroup.blocksRaycasts = val;
    }

    internal virtual void HideScreen()
    {
        _Anim.SetBool("show", false);
        SetCanvasGroup(false);
    }

}

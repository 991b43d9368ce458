/*
 * Tutorial prompt button whose Show and Idle properties store their value and mirror it to
 * animator bools of the same name. SetInput swaps the icon sprite.
 */
using UnityEngine;

public class TutControllerBtn : MonoBehaviour
{
    [SerializeField]
    private Animator Animator;
    public SpriteRenderer icon;

    private bool show = false;
    private bool idle = false;

    public bool Show
    {
        get { return show; }
        set { show = value; Animator.SetBool("show", value); }
    }

    public bool Idle
    {
        get { return idle; }
        set { idle = value; Animator.SetBool("idle", value); }
    }

    internal virtual void SetInput(Game_Control.Controller.ControllerIcons.ControlInput cInput)
    {
        icon.sprite = cInput.icon;
    }
}

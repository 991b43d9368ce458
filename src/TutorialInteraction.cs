/*
 * Shows tutorial prompts for select, move and quick-throw, each with a gamepad and a keyboard
 * variant. The three Show setters pick the variant from IsGamePad. They reveal it only while the
 * cursor animator's showCellCursor bool is true, and always remember the requested value so
 * ReApply can replay it. A static controller-icons event triggers ShowIcon, which hides every
 * prompt and swaps the icon of the button for the stored input type.
 */
using UnityEngine;

public class TutorialInteraction : MonoBehaviour
{
    [SerializeField]
    private TutControllerBtn selectBtn;
    [SerializeField]
    private TutControllerBtn moveBtn;
    [SerializeField]
    private TutControllerBtn qThrowBtn;

    [SerializeField]
    private TutControllerBtn keyboardSelectBtn;
    [SerializeField]
    private TutControllerBtn keyboardMoveBtn;
    [SerializeField]
    private TutControllerBtn keyboardQThrowBtn;

    [SerializeField]
    private CursorCell CursorCell;

    /// <summary>
    /// Back has no case in GetControlButton, so until SetControlType picks a listed type ShowIcon
    /// only hides the prompts.
    /// </summary>
    private Game_Control.Controller.ControllerIcons.ControllerInputType controllerInputType = Game_Control.Controller.ControllerIcons.ControllerInputType.Back;

    /// <summary>
    /// Requested visibility, kept even while the cursor is hidden so that ReApply can restore it.
    /// </summary>
    private bool selectBtnShow = false;
    private bool moveBtnShow = false;
    private bool qThrowBtnShow = false;

    internal bool SelectBtnShow {
        get { return selectBtnShow; }
        set
        {
            TutControllerBtn Btn = selectBtn;
            if (!Game_Control.Controller.ControllerIcons.IsGamePad)
                Btn = keyboardSelectBtn;

            // With the cursor hidden the prompt is forced off, but the stored flag still takes the
            // new value.
            if(CursorCell.Animator.GetBool("showCellCursor"))
                Btn.Show = value;
            else
                Btn.Show = false;

            selectBtnShow = value;
        }
    }

    internal bool MoveBtnShow {
        get { return moveBtnShow; }
        set
        {
            TutControllerBtn Btn = moveBtn;
            if (!Game_Control.Controller.ControllerIcons.IsGamePad)
                Btn = keyboardMoveBtn;

            if(CursorCell.Animator.GetBool("showCellCursor"))
                Btn.Show = value;
            else
                Btn.Show = false;

            moveBtnShow = value;
        }
    }

    internal bool QThrowBtnShow
    {
        get { return qThrowBtnShow; }
        set
        {
            TutControllerBtn Btn = qThrowBtn;
            if (!Game_Control.Controller.ControllerIcons.IsGamePad)
                Btn = keyboardQThrowBtn;

            if (CursorCell.Animator.GetBool("showCellCursor"))
                Btn.Show = value;
            else
                Btn.Show = false;

            qThrowBtnShow = value;
        }
    }

    /// <summary>
    /// Tests CurrentMainController against Keyboard, unlike the IsGamePad check in the setters;
    /// input types other than the three listed give null.
    /// </summary>
    private TutControllerBtn GetControlButton(Game_Control.Controller.ControllerIcons.ControllerInputType iType)
    {
        if (Game_Control.Controller.ControllerIcons.CurrentMainController == Game_Control.Controller.ControllerIcons.ControllerType.Keyboard)
        {
            switch (iType)
            {
                case Game_Control.Controller.ControllerIcons.ControllerInputType.Throw_Select:
                    return keyboardSelectBtn;
                case Game_Control.Controller.ControllerIcons.ControllerInputType.Quickthrow:
                    return keyboardQThrowBtn;
                case Game_Control.Controller.ControllerIcons.ControllerInputType.Move:
                    return keyboardMoveBtn;
                default:
                    return null;
            }
        }
        else
        {
            switch (iType)
            {
                case Game_Control.Controller.ControllerIcons.ControllerInputType.Throw_Select:
                    return selectBtn;
                case Game_Control.Controller.ControllerIcons.ControllerInputType.Quickthrow:
                    return qThrowBtn;
                case Game_Control.Controller.ControllerIcons.ControllerInputType.Move:
                    return moveBtn;
                default:
                    return null;
            }
        }
    }

    private void OnEnable()
    {
        // Pairs with the unsubscribe in OnDisable so a disabled object isn't called by the static
        // event.
        Game_Control.Controller.ControllerIcons.onCIconsUpdate += OnCIconsUpdate;
    }

    private void OnDisable()
    {
        Game_Control.Controller.ControllerIcons.onCIconsUpdate -= OnCIconsUpdate;
    }

    private void OnCIconsUpdate()
    {
        ShowIcon();
    }

    /// <summary>
    /// HideAll runs before SetInput, so after a controller change every prompt is hidden and only
    /// the icon is updated; a setter or ReApply is needed to show it again.
    /// </summary>
    private void ShowIcon()
    {
        Game_Control.Controller.ControllerIcons.ControlInput cInput = Game_Control.Controller.ControllerIcons.GetCurrentController(controllerInputType);
        TutControllerBtn TBtn = GetControlButton(controllerInputType);

        HideAll();

        if (TBtn != null)
           TBtn.SetInput(cInput);
    }

    internal void SetControlType(Game_Control.Controller.ControllerIcons.ControllerInputType cType)
    {
        // Only stores the type; it takes effect at the next icon-update event.
        controllerInputType = cType;
    }

    internal void HideAll()
    {
        // Changes the animators only; the stored flags keep their values for ReApply.
        selectBtn.Show = false;
        moveBtn.Show = false;
        qThrowBtn.Show = false;
 
        keyboardSelectBtn.Show = false;
        keyboardMoveBtn.Show = false;
        keyboardQThrowBtn.Show = false;
    }

    internal void ReApply()
    {
        // Re-runs each setter with its stored value. For example, once showCellCursor is true, a
        // stored true selectBtnShow brings the select prompt back.
        SelectBtnShow = selectBtnShow;
        MoveBtnShow = moveBtnShow;
        QThrowBtnShow = qThrowBtnShow;
    }
}

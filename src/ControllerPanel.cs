/*
 * Moves a highlight over a grid of interactive UI elements, set out as columns of rows, in
 * response to the Menu input actions, and keeps it in step with mouse hover and click. Each
 * element's hover and click events write its column and row into currentColum and currentRow.
 * Directional actions un-hover the old target, move and clamp the indices, then hover the new one.
 * Activate enables the Menu map, resets to column 0 row 0 and sets hasOptions, which most handlers
 * check before indexing the grid. Update eases the selector toward the target each frame and
 * drives a held slider.
 */
using GenericUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class ControllerPanel : GenericUIPanel
{
    /// <summary>
    /// Addressed as selectionColumn[currentColum].rowUI[currentRow]; TargetPosition and
    /// TargetSelection index it with no bounds check, so both indices must stay in range whenever
    /// hasOptions is true.
    /// </summary>
    [SerializeField] protected SelectionColumn[] selectionColumn;

    [SerializeField] Transform selector;
    [SerializeField] protected ControllerPanelSelector SelectorUI;

    protected int currentRow = 0, currentColum = 0;

    /// <summary>
    /// Lerp factor per second: at 60 frames per second Time.deltaTime is about 0.0167, giving 0.3,
    /// so the selector covers about 30% of the remaining distance each frame.
    /// </summary>
    const float moveSpeed = 18f;

    /// <summary>
    /// Set only in Activate, and only from column 0; other columns are not checked.
    /// </summary>
    protected bool hasOptions;
    ControllerInput gameContollerInput;

    /// <summary>
    /// Lowest row the vertical walk in SetVerticalSelectableOption may step into; 0 here, and
    /// subclasses may lower it.
    /// </summary>
    virtual protected int highestRow => 0;
    Transform TargetPosition => selectionColumn[currentColum].rowUI[currentRow].UITransform;
    protected GenericInteractiveUI TargetSelection => selectionColumn[currentColum].rowUI[currentRow];

    GenericUISlider currentSlider;
    bool movingSlider;

    /// <summary>
    /// Clip indices for PlaySoundChild: moving down or left plays menuDownSFX, and moving up or
    /// right plays menuUpSFX.
    /// </summary>
    const int menuUpSFX = 65, menuDownSFX = 64;

    protected override void Awake()
    {
        base.Awake();
        // Created here because OnEnable subscribes to its actions right after Awake; the Menu map
        // itself stays disabled until Activate.
        gameContollerInput = new ControllerInput();
    }

    protected override void Initiate()
    {
        base.Initiate();

        // Prunes null entries in place, stepping j back so the element shifted into slot j is
        // still checked, and subscribes each remaining element's click and hover events.
        for (int i = 0; i < selectionColumn.Length; i++) {
            for (int j = 0; j < selectionColumn[i].rowUI.Count; j++) {
                if (selectionColumn[i].rowUI[j] == null) {
                    selectionColumn[i].rowUI.RemoveAt(j);
                    j--;
                    continue;
                }
                selectionColumn[i].rowUI[j].onInteractiveUIClicked += ControllerPanel_onInteractiveUIClicked;
                selectionColumn[i].rowUI[j].onInteractiveUIHover += ControllerPanel_onInteractiveUIHover;
            }
        }
    }

    private void Start() {
        // Prunes again; Unity's overloaded == also treats destroyed objects as null, so entries
        // destroyed since Initiate are dropped too.
        for (int i = 0; i < selectionColumn.Length; i++) {
            for (int j = 0; j < selectionColumn[i].rowUI.Count; j++) {
                if (selectionColumn[i].rowUI[j] == null) {
                    selectionColumn[i].rowUI.RemoveAt(j);
                    j--;
                }
            }
        }
    }

    /// <summary>
    /// Finds the hovered element in the grid and makes it the target; an element not in the grid
    /// changes nothing. When it differs from the current target, every element is un-hovered first
    /// and the new target is hovered after the indices move; hovering the current target only
    /// rewrites the same indices.
    /// </summary>
    private void ControllerPanel_onInteractiveUIHover(GenericInteractiveUI ui) {

        GenericInteractiveUI deltaUI = TargetSelection;
        for (int i = 0; i < selectionColumn.Length; i++) {
            for (int j = 0; j < selectionColumn[i].rowUI.Count; j++) {
                if (ui == selectionColumn[i].rowUI[j]) {
                    if (ui != deltaUI) {
                        RemoveAllHovers();
                    }

                    currentColum = i;
                    currentRow = j;

                    if (ui != deltaUI) {
                        UpdateSelection();
                    }

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Only syncs the indices to the clicked element, so later directional moves start from it;
    /// hover state is left alone.
    /// </summary>
    private void ControllerPanel_onInteractiveUIClicked(GenericInteractiveUI ui) {

        for (int i = 0; i < selectionColumn.Length; i++) {
            for (int j = 0; j < selectionColumn[i].rowUI.Count; j++) {
                if (ui == selectionColumn[i].rowUI[j]) {
                    currentColum = i;
                    currentRow = j;
                    return;
                }
            }
        }
    }


    private void OnEnable() {
        gameContollerInput.Menu.MenuOptionRight.performed += MenuOptionRight_performed;
        gameContollerInput.Menu.MenuOptionLeft.performed += MenuOptionLeft_performed;
        gameContollerInput.Menu.MenuOptionUp.performed += MenuOptionUp_performed;
        gameContollerInput.Menu.MenuOptionDown.performed += MenuOptionDown_performed;
        gameContollerInput.Menu.MenuOptionSelect.performed += MenuOptionSelect_performed;

        gameContollerInput.Menu.MenuOptionSecondLeft.performed += MenuOptionSecondLeft_performed;
        gameContollerInput.Menu.MenuOptionSecondRight.performed += MenuOptionSecondRight_performed;
        gameContollerInput.Menu.MenuOptionSecondLeft.canceled += MenuOptionSecondLeft_canceled;
        gameContollerInput.Menu.MenuOptionSecondRight.canceled += MenuOptionSecondRight_canceled;
    }

    /// <summary>
    /// Releasing either second action stops the slider and clears its input.
    /// </summary>
    private void MenuOptionSecondRight_canceled(InputAction.CallbackContext obj) {
        movingSlider = false;
        sliderMovement = Vector2.zero;
    }

    private void MenuOptionSecondLeft_canceled(InputAction.CallbackContext obj) {
        movingSlider = false;
        sliderMovement = Vector2.zero;
    }

    /// <summary>
    /// Last value read from a second-left or second-right action; Update uses only its x.
    /// </summary>
    private Vector2 sliderMovement = Vector2.zero;

    /// <summary>
    /// Starts slider movement when the target is a GenericUISlider or a subclass. The sign of the
    /// read vector, not which handler runs, gives the direction. A non-interactable slider is still
    /// stored but movingSlider stays false, and any other target type leaves the state unchanged.
    /// </summary>
    private void MenuOptionSecondRight_performed(InputAction.CallbackContext obj) {
        if (!hasOptions) {
            movingSlider = false;
            sliderMovement = Vector2.zero;
            return;
        }
        if (typeof(GenericUISlider).IsAssignableFrom(TargetSelection.GetType())) {

            sliderMovement = obj.ReadValue<Vector2>();

            currentSlider = TargetSelection as GenericUISlider;
            if (currentSlider.IsInteractable) {
                movingSlider = true;
            } else {
                movingSlider = false;
            }
        }
    }

    private void MenuOptionSecondLeft_performed(InputAction.CallbackContext obj) {
        if (!hasOptions) {
            movingSlider = false;
            sliderMovement = Vector2.zero;
            return;
        }

        if (typeof(GenericUISlider).IsAssignableFrom(TargetSelection.GetType())) {

            sliderMovement = obj.ReadValue<Vector2>();

            currentSlider = TargetSelection as GenericUISlider;
            if (currentSlider.IsInteractable) {
                movingSlider = true;
            } else {
                movingSlider = false;
            }
        }
    }

    void OnDisable()
    {
        if (gameContollerInput == null) {
            return;
        }

        gameContollerInput.Menu.MenuOptionRight.performed -= MenuOptionRight_performed;
        gameContollerInput.Menu.MenuOptionLeft.performed -= MenuOptionLeft_performed;
        gameContollerInput.Menu.MenuOptionUp.performed -= MenuOptionUp_performed;
        gameContollerInput.Menu.MenuOptionDown.performed -= MenuOptionDown_performed;
        gameContollerInput.Menu.MenuOptionSelect.performed -= MenuOptionSelect_performed;

        gameContollerInput.Menu.MenuOptionSecondLeft.performed -= MenuOptionSecondLeft_performed;
        gameContollerInput.Menu.MenuOptionSecondRight.performed -= MenuOptionSecondRight_performed;
        gameContollerInput.Menu.MenuOptionSecondLeft.canceled -= MenuOptionSecondLeft_canceled;
        gameContollerInput.Menu.MenuOptionSecondRight.canceled -= MenuOptionSecondRight_canceled;
    }

    /// <summary>
    /// Acts only while the selector panel shows. It clears currentSlider so Update stops moving a
    /// slider, then either presses an interactable button by invoking its onClick or flips an
    /// interactable toggle. Other element types get no action, yet the click animation plays for
    /// every target.
    /// </summary>
    private void MenuOptionSelect_performed(InputAction.CallbackContext obj)
    {
        if (hasOptions && SelectorUI.ShowPanel)
        {
            currentSlider = null;
            if (typeof(GenericUIButton).IsAssignableFrom(TargetSelection.GetType()))
            {
                GenericUIButton deltaButton = TargetSelection as GenericUIButton;
                if (deltaButton.IsInteractable)
                {
                    deltaButton.Btn.onClick.Invoke();
                }
            }
            else if (typeof(GenericUIToggle).IsAssignableFrom(TargetSelection.GetType()))
            {
                Debug.Log("Toogle");
                GenericUIToggle deltaToggle = TargetSelection as GenericUIToggle;
                if (deltaToggle.IsInteractable)
                {
                    // Flips the toggle as a real press does; the toggle passes its new state to the
                    // listeners.
                    deltaToggle.Toggle.isOn = !deltaToggle.IsOn;
                }
            }

            SelectorUI.selectorAnimator.PlayCustomClick();
        }
    }

    /// <summary>
    /// Un-hovers the target, walks down to the next interactable row, clamps the result and hovers
    /// it.
    /// </summary>
    virtual protected void MenuOptionDown_performed(InputAction.CallbackContext obj) {
        if (hasOptions) {
            ResetSelection();
            SetVerticalSelectableOption(1);

            // Keeps the row at least 0, so a subclass that allows -1 still ends on a real row.
            currentRow = Mathf.Clamp(currentRow, 0, selectionColumn[currentColum].rowUI.Count - 1);

            UpdateSelection();
        }
    }

    /// <summary>
    /// Steps currentRow by val, which callers pass as 1 or -1, until it reaches an interactable row
    /// inside [highestRow, row count - 1], then plays the sound for that direction. Leaving the
    /// range restores the starting row silently. Example with four rows, starting at row 1 with val
    /// 1: row 2 is non-interactable and row 3 interactable, so the walk stops at 3; if row 3 were
    /// also non-interactable, the step to 4 leaves the range and the row returns to 1.
    /// </summary>
    protected void SetVerticalSelectableOption(int val) {
        bool select = false;
        currentSlider = null;
        movingSlider = false;
        int sfxInd = menuUpSFX;
        if (val > 0) {
            sfxInd = menuDownSFX;
        }
        int prevRow = currentRow;
        while (!select) {
            currentRow += val;
            if (currentRow < selectionColumn[currentColum].rowUI.Count && currentRow >= highestRow) {
                // Row -1, which highestRow may allow, holds no control: the walk steps past it and runs
                // off the top.
                if (currentRow >= 0 && TargetSelection.IsInteractable) {
                    select = true;
                    PlaySoundChild.PlayStaticSFXClip(sfxInd, true);
                }
            } else {
                currentRow = prevRow;
                return;
            }
        }
    }

    /// <summary>
    /// Mirror of the down handler, walking up instead.
    /// </summary>
    virtual protected void MenuOptionUp_performed(InputAction.CallbackContext obj) {
        if (hasOptions) {
            ResetSelection();
            SetVerticalSelectableOption(-1);
            currentRow = Mathf.Clamp(currentRow, 0, selectionColumn[currentColum].rowUI.Count - 1);
            UpdateSelection();
        }
    }

    /// <summary>
    /// Moves one column left without wrapping, then clamps the row into the new column so
    /// TargetSelection stays valid. The sound plays only if the column actually changed, and slider
    /// movement stops either way.
    /// </summary>
    private void MenuOptionLeft_performed(InputAction.CallbackContext obj) {
        movingSlider = false;
        currentSlider = null;
        if (hasOptions && SelectorUI.ShowPanel) {
            ResetSelection();
            int prevOption = currentColum;
            currentColum--;
            currentColum = Mathf.Clamp(currentColum, 0, selectionColumn.Length - 1);
            currentRow = Mathf.Clamp(currentRow, 0, selectionColumn[currentColum].rowUI.Count - 1);
            if (prevOption != currentColum) {
                PlaySoundChild.PlayStaticSFXClip(menuDownSFX, true);
            }
            UpdateSelection();
        }
    }

    /// <summary>
    /// Mirror of the left handler. Example: at column 0, row 4, moving right into a column with two
    /// rows gives column 1, row 1; at the last column the clamp keeps the column and no sound
    /// plays.
    /// </summary>
    private void MenuOptionRight_performed(InputAction.CallbackContext obj) {
        movingSlider = false;
        currentSlider = null;
        if (hasOptions && SelectorUI.ShowPanel) {
            ResetSelection();
            int prevOption = currentColum;
            currentColum++;
            currentColum = Mathf.Clamp(currentColum, 0, selectionColumn.Length - 1);
            currentRow = Mathf.Clamp(currentRow, 0, selectionColumn[currentColum].rowUI.Count - 1);
            if (prevOption != currentColum) {
                PlaySoundChild.PlayStaticSFXClip(menuUpSFX, true);
            }
            UpdateSelection();
        }
    }



    /// <summary>
    /// Callers run this before changing the indices, so the old element loses its highlight.
    /// </summary>
    protected void ResetSelection() {
        if (hasOptions) {
            TargetSelection.OnHoverOff();
        }
    }

    /// <summary>
    /// Hovers the target only while SelectorUI is shown; hiding SelectorUI, as the tab subclass
    /// does, turns the highlight off here.
    /// </summary>
    protected void UpdateSelection() {
        if (hasOptions) {
            if (SelectorUI.ShowPanel) {
                TargetSelection.OnHoverOn();
            } else {
                TargetSelection.OnHoverOff();
            }
        }
    }

    /// <summary>
    /// Clears the highlight on every element in every column, including one left by mouse hover,
    /// not just on the target.
    /// </summary>
    protected void RemoveAllHovers() {
        for (int i = 0; i < selectionColumn.Length; i++) {
            for (int j = 0; j < selectionColumn[i].rowUI.Count; j++) {
                selectionColumn[i].rowUI[j].OnHoverOff(true);
            }
        }
    }

    /// <summary>
    /// The selector jumps straight to the target instead of easing, and SelectorUI is shown before
    /// UpdateSelection so that the first element gets its hover.
    /// </summary>
    protected override void Activate()
    {
        base.Activate();
        gameContollerInput.Menu.Enable();
        currentColum = 0;
        currentRow = 0;

        hasOptions = false;
        if (selectionColumn != null && selectionColumn.Length >= 1 && selectionColumn[0].rowUI != null && selectionColumn[0].rowUI.Count >= 1)
        {
            hasOptions = true;
        }

        if (hasOptions)
        {
            selector.position = TargetPosition.position;
            selector.gameObject.SetActive(true);
            SelectorUI.ShowPanel = true;
        }
        else
        {
            selector.gameObject.SetActive(false);
        }
        UpdateSelection();
    }

    protected override void DeActivate()
    {
        base.DeActivate();
        // Disabling the Menu map stops all directional handlers from firing while the panel is
        // hidden.
        gameContollerInput.Menu.Disable();
        SelectorUI.ShowPanel = false;
        ResetSelection();
    }

    private void Update() {
        if (ShowPanel && hasOptions) {
            Vector3 targetPosition = Vector3.Lerp(selector.position, TargetPosition.position, Time.deltaTime * moveSpeed);
            selector.position = targetPosition;
        }

        if (movingSlider && currentSlider != null) {
            // Adds 1% of the input's x each frame, so speed depends on frame rate: with x = 1 at
            // 60 frames per second the value rises by 0.6 each second. Unity's Slider clamps the
            // value to its range.
            currentSlider.Slider.normalizedValue += (sliderMovement * 0.01f).x;
        }
    }

    /// <summary>
    /// Serializable so that columns can be edited in the Inspector; rowUI runs in the order the
    /// down action walks.
    /// </summary>
    [Serializable]
    public struct SelectionColumn
    {
        public List<GenericInteractiveUI> rowUI;
    }
}

/*
 * Extends ControllerPanel so that vertical moves hand focus between its rows and the tab strip of
 * MenuContentConsole. Moving up from row 0 gives focus to the tabs and hides the row selector.
 * Moving down while the tabs hold focus takes focus back and lands on the first interactable row.
 * A highestRow of -1 lets the downward walk start above row 0.
 */
using GenericUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class ControllerPanel_Tab : ControllerPanel
{
    [SerializeField] MenuContentConsole MenuContentConsole;

    protected override int highestRow => -1;
    protected override void MenuOptionDown_performed(InputAction.CallbackContext obj) {
        if (hasOptions) {
            ResetSelection();

            if (MenuContentConsole.TabSelection) {
                MenuContentConsole.TabSelection = false;
                SelectorUI.ShowPanel = true;
                // Starting at -1 makes the walk test row 0 first; if no row is interactable, the
                // walk restores -1 and the clamp below sets 0.
                currentRow = -1;
            }

            SetVerticalSelectableOption(1);
            currentRow = Mathf.Clamp(currentRow, 0, selectionColumn[currentColum].rowUI.Count - 1);
            UpdateSelection();
        }
    }

    /// <summary>
    /// Does nothing while the tabs hold focus. It tries one row up: below 0 hands focus to the
    /// tabs; otherwise it undoes the step and walks up. Example: from row 0 the trial gives -1, the
    /// tabs take focus and the clamp puts the row back at 0.
    /// </summary>
    protected override void MenuOptionUp_performed(InputAction.CallbackContext obj) {
        if (!MenuContentConsole.TabSelection) {
            ResetSelection();
            currentRow--;
            if (hasOptions) {
                if (currentRow < 0) {
                    MenuContentConsole.TabSelection = true;
                    SelectorUI.ShowPanel = false;
                } else {
                    currentRow++;
                    SetVerticalSelectableOption(-1);
                }

                currentRow = Mathf.Clamp(currentRow, 0, selectionColumn[currentColum].rowUI.Count - 1);
            } else {
                if (currentRow < 0) {
                    MenuContentConsole.TabSelection = true;
                }
                currentRow = Mathf.Clamp(currentRow, 0, 0);
            }
            UpdateSelection();

        }
    }

    protected override void Activate() {
        base.Activate();
    }
}

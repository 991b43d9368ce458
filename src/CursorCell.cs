/*
 * Drives the grid cursor's Animator by keeping a show flag, a gamepad flag and a swiping flag. It
 * turns these flags and one-shot events (failed swipe, failed move, tap) into Animator bools and
 * triggers.
 */
using UnityEngine;

public class CursorCell : MonoBehaviour
{
    [SerializeField]
    internal Animator Animator;


    bool showCursor = false;
    bool hasGamePad = false;
    bool isSwiping = false;

    internal bool ShowCursor
    {
        get => showCursor;
        set
        {
            showCursor = value;

            if (hasGamePad) // Only show cursor when gamepad is enabled
            {
                Animator.SetBool("showCellCursor", value);
            }
            else
            {
                Animator.SetBool("showCellCursor", false);
            }

        }
    }

    internal bool HasGamePad { get => hasGamePad; set 
        {
            hasGamePad = value;
            // Reapplying ShowCursor makes a device change refresh the animator from the stored
            // show flag, so the cursor shows only when both flags are true.
            ShowCursor = showCursor;

        } }

    internal bool IsSwiping
    {
        get => isSwiping; set
        {
            isSwiping = value;
            Animator.SetBool("isSwiping",value);
        }
    }
    
    public void SwipeFailed()
    {
        Animator.SetTrigger("SwipeFailed");
    }

    public void MoveFailed()
    {
        Animator.SetTrigger("MoveFailed");
    }
    
    public void CellTap()
    {
        Animator.SetTrigger("CellTap");
    }
}

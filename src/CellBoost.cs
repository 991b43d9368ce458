/*
 * Clears the animator's CellBoost bool when this state is entered.
 */
using UnityEngine;

public class CellBoost : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("CellBoost", false);
    }
}

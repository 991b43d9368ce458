/*
 * On each state entry, copies the Toggle's isOn into the animator's isOn bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleActive : StateMachineBehaviour {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.SetBool("isOn", animator.GetComponent<Toggle>().isOn);
    }
}

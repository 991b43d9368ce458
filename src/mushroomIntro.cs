/*
 * Animator state behaviour that waits a random 0 to 0.8 seconds after entering the state, then
 * fires the shroom-intro trigger once. Entering the state again resets the wait.
 */
using UnityEngine;

public class mushroomIntro : StateMachineBehaviour {

    float timeToWait;
    float currentWaitingTime;
    bool complete;

    public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        complete = false;
        currentWaitingTime = 0f;
        timeToWait = UnityEngine.Random.Range(0.0f, 0.8f);
    }

     public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (!complete) {
            currentWaitingTime += Time.deltaTime;
            if (currentWaitingTime >= timeToWait) {
                animator.SetTrigger("shroom-intro");
                // Latches so the trigger fires only once per state entry, even though the update
                // keeps running.
                complete = true;
            }
        }
    }
}

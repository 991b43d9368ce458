/*
 * An Animator state behaviour: each time its state is entered it waits a random six to ten
 * seconds, then fires the blink trigger once.
 */
using UnityEngine;

public class TortevoBlink : StateMachineBehaviour
{
    float waitingTime = 1f;
    bool waiting = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        waitingTime = Random.Range(6f, 10f);
        waiting = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (waiting)
        {
            waitingTime -= Time.deltaTime;

            if (waitingTime <= 0f)
            {
                // Clearing waiting before the trigger makes it fire once per entry; re-entering
                // the state arms the timer again.
                waiting = false;
                animator.SetTrigger("blink");
            }
        }
    }
}

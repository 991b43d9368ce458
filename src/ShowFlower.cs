using UnityEngine;

/// <summary>
/// Animator state behaviour that, on each entry to its state, waits a random 0 to 0.3 seconds and
/// then fires the NowShow trigger once.
/// </summary>
public class ShowFlower : StateMachineBehaviour
{
    float timeToWait;
    float currentWaitingTime = 0;
    bool complete;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        complete = false;
        currentWaitingTime = 0;
        // The float Random.Range includes both ends, so a wait of 0 fires on the first update.
        timeToWait = Random.Range(0f, 0.3f);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!complete)
        {
            currentWaitingTime += Time.deltaTime;
            if (currentWaitingTime >= timeToWait)
            {
                animator.SetTrigger("NowShow");
                currentWaitingTime = 0;
                complete = true;
            }
        }
    }
}

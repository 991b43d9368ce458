/*
 * An animator state behaviour that fires the Yawn trigger after a random 10 to 20 seconds in the
 * state. It repeats for as long as the state stays active.
 */
using UnityEngine;

public class YawnTimer : StateMachineBehaviour
{
    float maxYawn = 10;
    float yawnTimer = 10;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        yawnTimer = 0;
        // This is the float overload, so the limit can be any value from 10 to 20. It is drawn
        // once on each entry to the state and reused for repeats.
        maxYawn = Random.Range(10f, 20f);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		yawnTimer += Time.deltaTime;

		if (yawnTimer >= maxYawn)
		{
			animator.SetTrigger ("Yawn");
			yawnTimer = 0;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

public class TortevoTapLogic : StateMachineBehaviour
{
    //THIS IS USED TO NOT RANDOMIZE THE SAME ANIMATION
    static int previousTap = -1;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Tap animations are numbered 0 to 4. The one played last is left out, so no tap repeats
        // the previous animation.
        List<int> tapChoices = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            if (i != previousTap)
            {
                tapChoices.Add(i);
            }
        }
        //Shuffle the list of animations
        StaticGameTools.Shuffle(tapChoices);
        //Sets the first animation as the current one
        animator.SetInteger("tapped", tapChoices[0]);
        //Sets this to the previous played animation as will be the first one if TORTEVO is tapped multiple times the same animation would be played with the same chance making it "unrandom"
        previousTap = tapChoices[0];
    }
}

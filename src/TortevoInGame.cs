/*
 * Drives the in-game character and camera animators. It plays the intro and any tutorial clip when
 * a level starts, switches the camera for a win or a loss, and fires one-off triggers such as
 * shuffle and star pickup. Tutorial steps are chained through Invoke, which calls NextTutorialPart
 * by its name after a delay.
 */
using UnityEngine;

public class TortevoInGame : TORTEVO
{
    public Animator _CamAnim;
    public Transform goalObj;
    public Animator _SwipeCountAnim;

    internal override void StartInGame(int worldNUm, int LevelNum)
    {
        // Reopens the eyes in case an earlier Won left eyesTempClose set to true.
        _Anim.SetBool("eyesTempClose", false);

        _Anim.SetTrigger("Tortevo_Intro");
        _CamAnim.SetTrigger("InGame");

        SetTutorial(worldNUm, LevelNum);
    }

    internal void SetTutorial(int worldNUm, int LevelNum)
    {
        // Only the first three levels of world 0 have tutorial clips. Levels 0 and 2 also fire
        // TutorialTrigger after 1 and 2 seconds respectively.
        if (worldNUm == 0 && LevelNum == 0)
        {
            _Anim.Play("tortevo-level1-hide-dreamcatchers");
            // Invoke looks the method up by its string name, so renaming NextTutorialPart stops
            // this step from firing.
            Invoke("NextTutorialPart", 1f);
        }
        else if (worldNUm == 0 && LevelNum == 1)
        {
            _Anim.Play("tortevo-level2-show-just-dreamcatcher");
        }
        else if (worldNUm == 0 && LevelNum == 2)
        {
            _Anim.Play("tortevo-level3-show-just-shape-dreamcatcher");
            Invoke("NextTutorialPart", 2f);
        }
        else
        {
            // Every other level plays the Default state on animator layer 2 instead of a tutorial
            // clip.
            _Anim.Play("Default", 2);
        }
    }

    internal void FinishedTutorial()
    {
        _Anim.SetTrigger("tutExit");
    }


    internal void Shuffle()
    {
        _Anim.SetTrigger("shuffle");
    }

    internal void PoppedBubble(int numberOFBubbles)
    {
    }

    internal override void Lost()
    {
        base.Lost();
        _CamAnim.SetBool("Win", false);
        _CamAnim.SetTrigger("EndGame");
    }

    internal override void Won()
    {
        base.Won();
        // The eyes stay closed after a win until EyesOpen is called.
        _Anim.SetBool("eyesTempClose", true);
        _CamAnim.SetBool("Win", true);
        _CamAnim.SetTrigger("EndGame");
    }

    internal void NextTutorialPart()
    {
        _Anim.SetTrigger("TutorialTrigger");
    }

    internal void AddStarFlower()
    {
        _Anim.SetTrigger("addStar");
    }

    internal void EyesOpen()
    {
        _Anim.SetBool("eyesTempClose", false);
    }
}

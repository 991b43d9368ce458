/*
 * Drives the level-complete panel through its Animator. Show_Panel writes the total score, sets
 * the Show flag and star count, and plays the completion music. Awake records the starting y so
 * ResetPos can hide the panel and move it back there.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour
{
    float defaultPos;
    public PlaySoundChild starSFX;
    public SoundBehaviours _SoundBehaviours;

    public PlaySoundChild playLevelCompleteMSC;

    Animator _Anim;

    public Transform roundDefaultLoc;

    public Text totalScoreText;

    private void Awake()
    {
        defaultPos = this.transform.position.y;
        _Anim = this.gameObject.GetComponent<Animator>();
    }

    public void Show_Panel(int score, int totalScoreTM, int ratingNum)
    {
        totalScoreText.text = totalScoreTM.ToString();
        _Anim.SetBool("Show", true);
        _Anim.SetInteger("Stars", ratingNum);
        playLevelCompleteMSC.PlayClip(3);
        SoundController.Instance.RemoveOldSound();
    }
    
    private void DelayStarSound(int starNum)
    {
        // Star sounds use consecutive clip indices offset by six, so starNum 1 plays clip 7.
        starSFX.PlayClip(6 + starNum);
    }

    private void ResetPos()
    {
        _Anim.SetBool("Show", false);
        // The star count returns to 1 rather than 0 when the panel is hidden.
        _Anim.SetInteger("Stars", 1);
        Vector3 resetVector = new Vector3(this.transform.position.x, defaultPos, this.transform.position.z);
        this.transform.position = resetVector;
    }
}

/*
 * A flower star that sits on a seed cell and loses a petal each move. FlowerStarManager wires it
 * through MStart with callbacks for a completed swipe, a failure and a colour change. SetX
 * attaches it to an X and sets its colours and petal sprites. SetState drives the animator, sounds
 * and tweens for each stage. IncreaseMove counts moves and sends the star to OnDeath after five,
 * Swiped reports success, and ResetLevel returns it to NotInUse for reuse.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class FlowerStar : MonoBehaviour
{

    [SerializeField]
    private ParticleSystem _Ps;

    // full, 3petals, 2petals, 1Petal, 0Petal
    [SerializeField]
    private Image[] flowerSprites;


    private Animator _Anim;

    /// <summary>
    /// FlowerStarManager.FindFlower only claims stars in NotInUse; every other state marks the star
    /// as taken.
    /// </summary>
    internal enum seedState { NotInUse, OnTortevo, OnSeed, OnComplete, OnDeath };
    private seedState sState;
    internal seedState SState { get { return sState; } }

    private System.Action<FlowerStar> swipedComplete;
    private System.Action<FlowerStar> resetCalled;
    /// <summary>
    /// Called with (colour, iD) so the manager can reapply this star's sprites.
    /// </summary>
    private UnityAction<int, int> ChangeCol;

    private PlaySoundChild _SFX;

    private Transform endParent;
    public int iD;
    private int moveCount;

    private X connectedX;
    internal int seedCol;
    internal int flowerCol;

    public void MoveComplete() {
        _Ps.Stop();
    }

    internal void MStart (System.Action<FlowerStar> sComplete, System.Action<FlowerStar> rCalled, Transform endPar, int id, UnityAction<int,int> changeCol) {
        _SFX = gameObject.GetComponent<PlaySoundChild>();
        _Anim = gameObject.GetComponent<Animator>();
        swipedComplete = sComplete;
        resetCalled = rCalled;
        endParent = endPar;
        iD = id;
        ChangeCol = changeCol;
    }

    internal void SetSprite(Sprite [] sprite) {
        // sprite needs at least as many entries as flowerSprites, or indexing throws.
        for (int i = 0; i < flowerSprites.Length; i ++) {
            flowerSprites[i].sprite = sprite[i];
        }
    }

    internal void SetState(seedState state) {

        // The state is stored before the switch, so callbacks run inside a case already see the
        // new state.
        this.sState = state;
        switch (state) {
            case seedState.OnTortevo:
                transform.localScale = Vector3.one;
                transform.localPosition = Vector3.zero;
                _SFX.PlayClip(27);
                _Anim.SetBool("petalsFull", true);
                _Anim.SetTrigger("Spawn");
                _Anim.SetBool("active", true);
                break;

            case seedState.OnSeed:
                transform.localScale = Vector3.one;
                _SFX.PlayClip(28);
                LeanTween.moveLocal(gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeOutBack);
                _Anim.SetTrigger("onSeed");
                break;

            case seedState.OnComplete:
                transform.SetParent(endParent);
                LeanTween.rotateLocal(gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeOutQuad);
                _Anim.SetTrigger("flowerAchieved");
                _Ps.Play();
                break;

            case seedState.OnDeath:
                transform.SetParent(endParent);
                LeanTween.rotateLocal(gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeOutQuad);
                _Anim.SetTrigger("flowerFailed");
                // The manager's failure callback removes the star from its spawned list.
                // connectedX must still be set here, or the next line throws.
                resetCalled(this);
                connectedX.RemoveFlowerStar();
                connectedX = null;
                break;

            case seedState.NotInUse:
                // Exit only plays if the star was shown, which OnTortevo records in the active
                // flag.
                if(_Anim.GetBool("active"))
                    _Anim.SetTrigger("Exit");
                break;

        }


    }

    internal void MoveToStatue (Transform parent) {
        transform.SetParent(parent);
        LeanTween.moveLocal(gameObject, Vector3.zero, 1.5f).setEase(LeanTweenType.easeOutQuart)
            .setOnComplete(MoveComplete);
        LeanTween.scale(gameObject, Vector3.one * 1.12f, 1f).setEase(LeanTweenType.easeOutQuart);
    }

    internal void SetToStatue() {
        _Anim.SetTrigger("onFloor");
        // Scales to 60% of the current scale, so each call shrinks the star further.
        LeanTween.scale(gameObject, gameObject.transform.localScale * 0.6f, 0.3f).setEase(LeanTweenType.easeOutQuart);
    }

    internal void ResetLevel () {
        SetState(seedState.NotInUse);
        // active is cleared after SetState, so a later NotInUse will not fire Exit again.
        _Anim.SetBool("active", false);
        _Anim.ResetTrigger("flowerFailed");
        _Anim.ResetTrigger("flowerAchieved");
        _Anim.SetBool("inSwipe", false);
        _Ps.Stop();
        _Anim.SetInteger("PetalNum", 0);
        _Anim.SetBool("petalsFull", true);
        connectedX = null;
        moveCount = 0;
    }

    internal void IncreaseMove () {
        // Check its attached to at least something and we are not in the process of a swipe
        if (connectedX.Cell != null && connectedX.hasShot) {
            _Anim.SetBool("petalsFull", false);
            // PetalNum gets the count before it increments: 0 for the first lost petal, up to 4
            // for the fifth, which also triggers OnDeath.
            _Anim.SetInteger("PetalNum", moveCount);

            _Anim.SetTrigger("removePetal");

            moveCount++;

            // We Have 5 Moves on this flower.
            if (moveCount >= 5) {
                SetState(seedState.OnDeath);
            }
        }
    }

    internal void OnSwipe (bool v) {
        _Anim.SetBool("inSwipe", v);
    }

    internal void SetX (X x, int flowerCol_, int seedCol_, Sprite[] petals) {
        connectedX = x;
        flowerCol = flowerCol_;
        seedCol = seedCol_;

        _Anim.SetBool("petalsFull", true);

        for (int i = 0; i < flowerSprites.Length; i++) {
            flowerSprites[i].sprite = petals[i];
        }
    }

    internal void Swiped () {
        _Anim.SetBool("inSwipe", false);
        _Anim.SetBool("petalsFull", true);
        // The callback runs while connectedX is still set. In the manager it removes the star from
        // the spawned list and switches it to OnComplete.
        swipedComplete(this);
        connectedX = null;
        _Anim.ResetTrigger("removePetal");

    }

    internal void Finished () {
        SetState(seedState.OnDeath);
    }

    internal void ChangeColour (int colourX) {
        // Change actual variable colours
        seedCol = colourX;
        // Seed and flower colour both take the new value, so a completed star reports this colour
        // to AddStar.
        flowerCol = colourX;


        Sprite[] sp = FlowerStarManager.GetFlowerSprite(colourX);

        // Change Prefab colours for rync
        for (int i = 0; i < flowerSprites.Length; i++) {
            flowerSprites[i].sprite = sp[i];
        }

        // The manager then applies the same sprite set again through iD, so iD must match this
        // star's index in its array.
        ChangeCol(colourX, iD);
    }
}

/*
 * Controls the background of one grid cell: its outline highlight, its state visuals, its bubble
 * and ice effects, and the scale pulses that follow a swipe. SetGridCell binds it to a GridCell
 * and must come first, because most methods read _GridCell. SetGridState keeps the cell's
 * gridState, the Animator "CellType" value and the active gridStates child in step. Delayed work
 * uses Invoke, InvokeRepeating and coroutines, while scaling and fading use LeanTween on this
 * object or its outline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XBackground : MonoBehaviour
{
    public PlaySoundChild _ObjectSounds;
    /// <summary>
    /// One child per state value; SetGridState activates the entry whose index equals the state.
    /// </summary>
    public GridState[] gridStates;
    public CellRotationLogic _RotateLogic;
    private bool hasBubble;
    private GridCell gridCell;
    private Vector3 bScale;
    public Image boostImage;
    public bool Test;
    public Collider2D XBCollider;
    public Animator animator;
    public CellHideMode cellHideMode;
    public GameObject cellOutline;
    public RectTransform cellWhiteOutline;
    /// <summary>
    /// Starts as normal, the enum's first value. Once no_interaction is set, SetNormalCell ignores
    /// every request until InteractionMode runs.
    /// </summary>
    CellNormalMode currentMode;

    public GridCell _GridCell
    {
        get
        {
            return gridCell;
        }
    }

    public Vector3 BScale
    {
        get
        {
            return bScale;
        }
    }

    /// <summary>
    /// Cancels the previous outline fade before starting a new one, so fades cannot overlap. Both
    /// modes show the outline; normal fades the white outline to alpha 0 and highlight fades it to
    /// 1, each over 0.22 s.
    /// </summary>
    void SetNormalCell(CellNormalMode mode)
    {
        if (currentMode != CellNormalMode.no_interaction)
        {
            LeanTween.cancel(cellWhiteOutline.gameObject);
            if (mode == CellNormalMode.normal)
            {
                cellOutline.SetActive(true);

                cellWhiteOutline.gameObject.SetActive(true);
                LeanTween.alpha(cellWhiteOutline, 0, .22f).setEase(LeanTweenType.easeInSine);
            }
            else if (mode == CellNormalMode.highlight)
            {
                cellOutline.SetActive(true);
                cellWhiteOutline.gameObject.SetActive(true);
                LeanTween.alpha(cellWhiteOutline, 1, .22f).setEase(LeanTweenType.easeInSine);
            }
            currentMode = mode;
        }
    }

    /// <summary>
    /// Hides both outlines immediately, without a fade, and locks SetNormalCell out.
    /// </summary>
    internal void NoInteractionMode()
    {
        cellOutline.SetActive(false);
        cellWhiteOutline.gameObject.SetActive(false);
        currentMode = CellNormalMode.no_interaction;
        cellHideMode = CellHideMode.hide;
    }
    /// <summary>
    /// currentMode is set to normal before SetNormalCell is called, so the lock check passes and
    /// the normal fade still runs.
    /// </summary>
    internal void InteractionMode()
    {
        animator.ResetTrigger("HideNoInteraction");
        currentMode = CellNormalMode.normal;
        cellHideMode = CellHideMode.none;
        SetNormalCell(CellNormalMode.normal);
    }

    /// <summary>
    /// Example: removeTime 2 starts the hide animation after 2 s, or after 1 s when endSeq is true.
    /// gridState becomes 2 at once, before the animation plays.
    /// </summary>
    internal void HideAndNoInteraction(float removeTime, bool endSeq)
    {
        if (!endSeq)
        {
            // Invoke finds the method by its string name, so renaming HideNoInteractionAnimPlay
            // would stop this call without a compile error.
            Invoke("HideNoInteractionAnimPlay", removeTime);
        }
        else
        {
            Invoke("HideNoInteractionAnimPlay", removeTime * 0.5f);
        }
        _GridCell.gridState = 2;
    }
    void HideNoInteractionAnimPlay()
    {
        animator.SetTrigger("HideNoInteraction");
        _ObjectSounds.PlayClip(26);
    }
    public void SetNoInteractionState()
    {
        SetGridState(2);
    }

    internal bool _hasBubble
    {
        get
        {
            return hasBubble;
        }
    }
    public X _X_
    {
        get
        {
            return _GridCell._X_;
        }
    }

    private void Awake()
    {
        animator = this.gameObject.GetComponent<Animator>();
        XBCollider = this.gameObject.GetComponent<Collider2D>();
    }
    /// <summary>
    /// bScale is captured once here; BackgroundAnim and ResetFromSwipe both scale relative to it.
    /// </summary>
    void Start()
    {
        bScale = this.transform.localScale;
    }

    public void AddToNextCell()
    {
        SetNormalCell(CellNormalMode.highlight);
    }

    public void ChangeColour()
    {
        SetNormalCell(CellNormalMode.normal);
    }

    public void RemoveFromNextCell()
    {
        SetNormalCell(CellNormalMode.normal);

    }

    /// <summary>
    /// Plays the tap feedback only in states 0, 1, 4 or 5, and only when the cell is not in use.
    /// </summary>
    public void CellNotInUseTapFeedback()
    {
        if (_GridCell.gridState == 1 || _GridCell.gridState == 0 || _GridCell.gridState == 4 || _GridCell.gridState == 5)
        {
            if (!_GridCell.inUse)
            {
                animator.SetTrigger("Clicked");
            }
        }
    }
    /// <summary>
    /// Cancels running tweens first, so the grow to 1.12 times bScale over 1.5 s does not compete
    /// with a pending elastic reset.
    /// </summary>
    public void BackgroundAnim()
    {
        animator.Play("XBackgroundAnim");
        LeanTween.cancel(this.gameObject);
        LeanTween.scale(this.gameObject, bScale *1.12f, 1.5f).setEase(LeanTweenType.easeOutQuint);
    }

    /// <summary>
    /// Snaps the scale to zero and springs it back to bScale over 1 s. "Pop" fires only while the
    /// "CellBoost" bool is set.
    /// </summary>
    public void ResetFromSwipe()
    {
        animator.SetBool("CellRewarding", false);
        if (animator.GetBool("CellBoost"))
        {
            animator.SetTrigger("Pop"); 
        }     
        LeanTween.cancel(this.gameObject);
        this.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(this.gameObject, bScale, 1f).setEase(LeanTweenType.easeOutElastic);
    }

    void LevelFourTut()
    {
        animator.SetTrigger("Clicked");
    }

    internal void TutorialFourComplete()
    {
        CancelInvoke("LevelFourTut");
    }
    /// <summary>
    /// The first tap hint comes after 4 s and then repeats every 1.5 s until TutorialFourComplete
    /// cancels it by name.
    /// </summary>
    internal void TutorialFourStart()
    {
        InvokeRepeating("LevelFourTut", 4, 1.5f);
    }
 
    /// <summary>
    /// Needs both this background and its piece to carry a bubble; the coroutine then waits for the
    /// piece to settle over the cell.
    /// </summary>
    internal void XConnectAtBeginning()
    {
        if(_GridCell._X_ != null)
        {
            if (_GridCell._X_.hasBubble && hasBubble)
            {
                StartCoroutine(CheckDistanceFromBubble());
            }
        }
    }

    /// <summary>
    /// Clears the cell's own bubble flag and sets state 0. The bubble is shown on the piece
    /// instead, unless setAnim is false.
    /// </summary>
    internal void SetBecaudeOFDist(bool setAnim = true)
    {
        if (setAnim)
        {
            _GridCell._X_._Animator.SetBool("InBubble", true);
        }
        hasBubble = false;
        SetGridState(0);
    }
    private float CheckDistance()
    {
        return Vector2.Distance(transform.position, _GridCell._X_.transform.position);
    }
    /// <summary>
    /// WaitUntil checks the 2D distance every frame and continues once the piece is within 0.1
    /// world units of the cell.
    /// </summary>
    IEnumerator CheckDistanceFromBubble()
    {
        yield return new WaitUntil(()=> CheckDistance() <= 0.1f);
        SetBecaudeOFDist(true);
    }


    internal void AddXTasks()
    {
        if(hasBubble)
        {
            _GridCell._X_.SetHasBubble();
        }
   
    }

    /// <summary>
    /// Example: time 0.5, timeToFloat 1 and delay 1 start the float at 0.5 s, play the second sound
    /// at 0.7 s, pop at 2.4 s (after waiting 1 + 0.7) and reset the bubble at 5.4 s.
    /// </summary>
    internal IEnumerator PopBubble(float time, X _x, Transform newParent, float random, float timeToFloat, float delay)
    {
        if (hasBubble)
        {
            hasBubble = false;
            RemoveSpecific(1);
            ActivateSpecific(0);
        }
        _x.hasBubble = false;
        _x.isGoingToHaveBubble = false;
        yield return new WaitForSeconds(time);
        // Passed by ref, so the later wait reads timeToFloat and delay after FloatToTarget may
        // have changed them.
        _x._bubbleLogic.FloatToTarget(ref newParent,ref timeToFloat,ref delay);
        _ObjectSounds.PlayClip(24);
        _x._Animator.SetBool("InBubble", false);
        _x._Animator.SetTrigger("PopBubble");
        yield return new WaitForSeconds(0.2f);
        _ObjectSounds.PlayClip(3);
        yield return new WaitForSeconds(timeToFloat + delay*0.7f);
        _x._bubbleLogic.PopBubble();
        _ObjectSounds.PlayClip(2);
        yield return new WaitForSeconds(3f);
        _x._bubbleLogic.Reset();
        yield return null;
    }

    /// <summary>
    /// State 1 also marks this cell as holding a bubble. Only the gridStates child at index state
    /// stays active; a state outside the array hides them all.
    /// </summary>
    internal void SetGridState(int state)
    {
        if (state == 1)
        {
            hasBubble = true;
            animator.SetTrigger("HasBubble");
        }
        _GridCell.gridState = state;
        animator.SetInteger("CellType", state);
        for (int i = 0; i < gridStates.Length; i++)
        {
            if (state == i)
            {
                gridStates[i].gameObject.SetActive(true);
            }
            else
            {
                gridStates[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Unlike SetGridState, this leaves the other children and the Animator untouched; the index
    /// must lie within gridStates.
    /// </summary>
    void ActivateSpecific(int gridsate_)
    {
        _GridCell.gridState = gridsate_;
        gridStates[gridsate_].gameObject.SetActive(true);

    }
    void RemoveSpecific(int gridsate_)
    {
        gridStates[gridsate_].gameObject.SetActive(false);

    }
    /// <summary>
    /// Clears triggers left from earlier use, so a reused background does not replay a bubble or
    /// hide animation when it is bound to a new cell.
    /// </summary>
    internal void SetGridCell(GridCell _gridCell)
    {
        animator.ResetTrigger("HasBubble");
        animator.ResetTrigger("HideNoInteraction");
        gridCell = _gridCell;
        _RotateLogic.MStart(_gridCell);
        
    }

    internal void ActivateSlide()
    {
        animator.SetTrigger("slide");
    }

    /// <summary>
    /// Every call sets the icepop trigger after removeTime; only states 4, 5 and 6 add their own
    /// sound clip.
    /// </summary>
    internal IEnumerator PopIce(int gridState, float removeTime)
    {
        yield return new WaitForSeconds(removeTime);
        animator.SetTrigger("icepop");
        if(gridState == 4)
        {
            _ObjectSounds.PlayClip(55);
        }
        else if(gridState == 5)
        {
            _ObjectSounds.PlayClip(54);
        }
        else if(gridState == 6)
        {
            _ObjectSounds.PlayClip(53);
        }
    }

    internal enum CellNormalMode
    { 
        normal,
        highlight,
        no_interaction
    }
	
	/// <summary>
	/// NoInteractionMode sets hide and InteractionMode sets none; keep is not set anywhere here.
	/// </summary>
	public enum CellHideMode
	{
		none,
		keep,
		hide
	}

}

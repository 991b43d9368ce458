/*
 * Drives one colour piece on the grid: it shows the critter model for its colour, passes state to
 * Animator parameters, and tracks bubble, ice and star-flower flags. MStart records the resting
 * position and hides the canvas group. NewCell binds the piece to a GridCell and tells that cell
 * about it. OpenEyes and CloseEyes toggle the finger-held look together with the cell background.
 * RemoveTheX is a coroutine that waits for the removal animations and then calls ResetX, which
 * returns every flag, transform and helper to its idle values so the piece can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(XSnapPosition))]
public class X : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private GameObject[] critters;
    [SerializeField]
    private XSnapPosition SnapScript;

	public XSnapPosition SnapScript_
    {
        get
        {
            return SnapScript;
        }
    }
    public Animator _Animator
    {
        get
        {
            return _animator;
        }
    }
    /// <summary>
    /// Internal so that XBackground.PopBubble can float, pop and reset the bubble on this piece
    /// directly.
    /// </summary>
    [SerializeField]
    internal BubbleLogic _bubbleLogic;

    [SerializeField]
    private CanvasGroup seedCanvas;
    public Transform flowerPlacement;
    public Transform seedParentTransform;
    public Transform seedTransform;
    internal bool hasBubble;
    internal bool isGoingToHaveBubble;
    internal bool hasStarFlower;
    /// <summary>
    /// Paired with hasStarFlower; SetFlowerStar and RemoveFlowerStar always change both together.
    /// </summary>
    private FlowerStar flowerStar;
    public bool swipePopped;
    private bool isMoving;
    public GridCell Cell;
    private bool isactive;
    public XParticles _xParticles;
    public int colourX;
    private Vector3 defaultPos;
    internal bool readyToBounce = true;
    internal bool inIce;
    public bool isPlaced;
    public CanvasGroup cg;
    public bool withInBomb;
    internal bool isBelowSlide;
    public bool hasShot;
    private Vector3 jumpPos;
    /// <summary>
    /// Raised at the start of RemoveTheX, before its first wait, and cleared in ResetX, so it
    /// covers the whole removal.
    /// </summary>
    internal bool beingRemoved;

    public bool isActive
    {
        get
        {
            return isactive;
        }

        set
        {
            isactive = value;
        }
    }
    public GridCell Cell_
    {
        get
        {         
                return Cell;
            
        }
        set
        {
            Cell = value;
        }
    }

    /// <summary>
    /// Must run before the piece is used, because ResetX later restores defaultPos. cg.alpha 0
    /// starts the piece hidden, and ResetX returns it to that same value.
    /// </summary>
    internal void MStart()
    {
        this.transform.eulerAngles = Vector3.zero;
        defaultPos = this.transform.position;
        this.transform.rotation = Quaternion.AngleAxis(this.transform.eulerAngles.z, Vector3.up);
        jumpPos = new Vector3(3.313f,0.83f,-0.189f);
        cg.alpha = 0;
    }
    public void SpawnToGrid()
    {
        _animator.SetTrigger("Intro");

    }
    internal void SetFlowerStar(FlowerStar flowerS)
    {
        flowerStar = flowerS;
        hasStarFlower = true;
    }
    internal void RemoveFlowerStar()
    {
        flowerStar = null;
        hasStarFlower = false;
    }
  

    /// <summary>
    /// Example: with four critters and val 2, only critters[2] is active. The Animator "color"
    /// integer is written only while the object is active in the hierarchy and its Animator is
    /// enabled.
    /// </summary>
    public void SetCritterLayer(int val)
    { 
        if (_Animator == null)
        { 
            return;
        }

        _Animator.SetBool("active", true);

        if (gameObject.activeInHierarchy && _Animator.enabled)
        {
            _Animator.SetInteger("color", val);
        }
		
		
		// An out-of-range value only logs a warning; the loop below still runs, and because no
		// index matches, every critter is switched off.
		if (val < 0 || val >= critters.Length) 
		{ 
			Debug.LogWarning("Grrr"); 
		}

		for (int i = 0; i < critters.Length; i++)
		{
			if (val == i)
			{
				critters[i].SetActive(true);
			}
			else
			{
				critters[i].SetActive(false);
			}
		}
    }

    /// <summary>
    /// Example: fromSwipe true with popSeeds and outro false waits invokeTime, plays the swipe
    /// particles, adds one second to animWaitingTime, waits that one second and then resets.
    /// popSeeds takes precedence over outro when both are set.
    /// </summary>
    internal IEnumerator RemoveTheX(bool fromSwipe,float invokeTime, bool popSeeds = false, bool outro = false, SpiritCollider statueCollider = null, Color particleSeedCol = new Color(), Material mat = null, bool shownAdScreen = false)
    {
        beingRemoved = true;
        yield return new WaitForSeconds(invokeTime);
        // Stops any running ShowSeed move or ShuffleMode scale tween so it cannot keep changing
        // the transform while the piece is being cleared.
        LeanTween.cancel(this.gameObject);
        float animWaitingTime = 0;
        if (!outro)
        {
            _Animator.SetBool("active", false);
        }
        if (fromSwipe)
        {
            if (flowerStar != null)
            {
                flowerStar.Swiped();
                RemoveFlowerStar();
            }
            swipePopped = true;
            _xParticles.SetParticle(statueCollider, mat,particleSeedCol);
            animWaitingTime++;
        }
        if (popSeeds)
        {
            _animator.SetTrigger("Pop");
            // The short wait gives the Animator time to enter the triggered state, so the length
            // read from layer 1 is that of the pop clip.
            yield return new WaitForSeconds(0.02f);
            animWaitingTime += _animator.GetCurrentAnimatorStateInfo(1).length;
        }
        else if (outro)
        {
            // When shownAdScreen is set, the Outro trigger is skipped, but the wait still uses
            // whatever state layer 1 is currently in.
            if (!shownAdScreen)
            {
                HideSeed();
            }
            yield return new WaitForSeconds(0.02f);
            animWaitingTime += _animator.GetCurrentAnimatorStateInfo(1).length;
            if (flowerStar != null)
            {
                flowerStar.Finished();
                RemoveFlowerStar();
            }
        }
        // Total wait is the sum of the swipe second and the clip length, so ResetX runs only after
        // both have had time to play.
        yield return new WaitForSeconds(animWaitingTime);
        ResetX();
    }

    internal void HideSeed()
    {
        _animator.SetTrigger("Outro");
    }
    /// <summary>
    /// Does nothing unless isactive is set; the tween to the cell position runs only when a cell is
    /// bound.
    /// </summary>
    internal void ShowSeed()
    {
        if (isactive)
        {            
            _animator.SetTrigger("Intro");
            if (Cell_ != null)
            {
                LeanTween.move(this.gameObject, Cell_.cellPosition, 0.25f).setEase(LeanTweenType.easeOutBack);
            }
        }
    }

    internal void IceBlockPop()
    {
        _animator.SetTrigger("PopBubble");           
    }

    /// <summary>
    /// Entering ice also replays Intro; leaving ice only clears the bool and the flag.
    /// </summary>
    internal void IceBlockActivate(bool active)
    {
        _animator.SetBool("inIce", active);
        if (active)
        {
            _animator.SetTrigger("Intro");
        }
        inIce = active;
    }

    /// <summary>
    /// Requires Cell_ to be set, since it reaches the cell's BackgroundScript without a null check;
    /// ResetAnim has the same requirement.
    /// </summary>
    internal void OpenEyes()
    {
        if (flowerStar != null)
        {
            flowerStar.OnSwipe(true);
        }
        _animator.SetBool("FingerON", true);
        Cell_.BackgroundScript.BackgroundAnim();

    }

    internal void CloseEyes()
    {
        _animator.SetBool("FingerON", false);
        if (flowerStar != null)
        {
            flowerStar.OnSwipe(false);
        }
    }

    public void AddToSwap()
    {
        _animator.SetBool("Swap", true);
    }



    public void ShowAllowedSwap()
    {

    }
    public void RemoveSwap()
    {
        _animator.SetBool("Swap", false);
    }

    public void SwipeOff()
    {
        ResetAnim();
    }

    public void Finishedjump()
    {
        this.transform.position = jumpPos;
    }

    public void ResetAnim()
    {
        CloseEyes();
        Cell_.BackgroundScript.ResetFromSwipe();
    }
    /// <summary>
    /// Skipped entirely when no Animator is assigned. Otherwise it clears bubble, ice, bomb, shot,
    /// placement and swipe flags, resets the bubble and snap helpers, unbinds the cell, restores
    /// unit scale on both seed transforms, and hides the canvas group again.
    /// </summary>
    private void ResetX()
    {
        if (_Animator != null)
        {
            _Animator.ResetTrigger("exitBubble");
            _animator.SetBool("InBubble", false);
            _animator.SetBool("FingerON", false);
            _Animator.SetBool("active", false);
            _bubbleLogic.Reset();
            beingRemoved = false;
            hasBubble = false;
            this.transform.position = defaultPos;
            SnapScript.Reset();
            isactive = false;
            hasShot = false;
            isMoving = false;
            withInBomb = false;
            Cell = null;
            seedTransform.localScale = Vector3.one;
            seedParentTransform.localScale = Vector3.one;
            this.transform.position = Vector3.zero;
            this.transform.eulerAngles = Vector3.zero;
            isPlaced = false;
            seedCanvas.alpha = 1;
            cg.alpha = 0;
            swipePopped = false;
            inIce = false;
        }
    }

    internal void SetHasBubble()
    {
        _bubbleLogic.IsInABubble(true);
        hasBubble = true;

    }
    /// <summary>
    /// The previous cell is kept only for the bubble hand-over check. Cell is assigned before
    /// SwappedX, so the new cell is already bound when it receives this piece and its colour.
    /// </summary>
    public void NewCell(GridCell newCell)
    {
        GridCell tempOldCell = Cell;

        _Animator.SetBool("active", true);

        Cell = newCell;
        isPlaced = true;
        Cell.SwappedX(this, colourX);
      
        if (tempOldCell != null && isMoving &&  isMoving)
        {
            if(hasBubble || isGoingToHaveBubble)
            {
                tempOldCell.BackgroundScript.SetBecaudeOFDist(false);
                _Animator.SetBool("InBubble", true);
            }
        }       
    }
    /// <summary>
    /// Shrinking scales to zero over 0.5 s. Growing first pushes the current colourX to the star
    /// flower and then scales back to one.
    /// </summary>
    internal void ShuffleMode(bool shrink)
    {
        if (shrink)
        {

            LeanTween.scale(this.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInQuad);
        }
        else
        {
            if (flowerStar != null)
            {
                flowerStar.ChangeColour(colourX);
            }
            LeanTween.scale(this.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutQuad);
        }
    }
    internal void ActivateWrongShape()
    {
        _animator.SetTrigger("Incorrect");
    }
}

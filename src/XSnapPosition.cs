using UnityEngine;

/// <summary>
/// Brings an X piece into its grid cell, either riding a Launcher or via a LeanTween move.
/// SetToLauncher attaches a launcher and starts the per-frame snap check. While the piece is
/// attached and not swipePopped, Update also keeps it at the launcher's position. A snap detaches
/// the piece, resets the launcher, connects the cell's background, and tweens the piece onto the
/// cell unless it was popped. Reset cancels the tween and detaches at any point.
/// </summary>
public class XSnapPosition : MonoBehaviour
{
    X XScript;
    Launcher launcherAttached;
    internal bool isSetToLauncher;
    bool snapAfterFall;

    internal bool IsMovingToCell { get; private set; }

    public LeanTweenType _TweenType;
    public float _Time;
    internal int TweenId;

    /// <summary>
    /// Starts true even though no tween has run yet; ActionComplete and Reset clear it.
    /// </summary>
    internal bool tweening = true;

    private void Awake()
    {
        XScript = gameObject.GetComponent<X>();

    }
    private void Update()
    {
        if (IsMovingToCell)
            CheckAvailableDistances(ref XScript.Cell);

        if (isSetToLauncher == true && !XScript.swipePopped)
        {
            transform.position = launcherAttached.transform.position;
        }
    }

    internal void SetToLauncher(ref Launcher launch)
    {
        launch.isActive = true;
        IsMovingToCell = true;
        launcherAttached = launch;
        isSetToLauncher = true;
        // Turning off isKinematic hands the launcher's body to physics while the piece rides it.
        launch.GetComponent<Rigidbody>().isKinematic = false;
    }

    internal void Launch()
    {
        // Sends the attached launcher toward the background of XScript.Cell_; SetToLauncher must
        // have run first so launcherAttached is set.
        launcherAttached.SetTarget(XScript.Cell_.background);
    }

    void CheckAvailableDistances(ref GridCell cellToSnapTo)
    {
        bool snapThis = false;
        snapAfterFall = true;

        // Example: with a cell at (2,3), a piece at (2.1,3.2) is about 0.22 away and snaps. A
        // piece at (5,2.7) snaps because it is below 2.8.
        if (Vector2.Distance(transform.position, cellToSnapTo.cellPosition) < .305f && snapAfterFall)
        {
            snapThis = true;
            snapAfterFall = false;
        }
        else if (XScript.transform.position.y < cellToSnapTo.cellPosition.y - .2f && snapAfterFall)
        {
            snapThis = true;
            snapAfterFall = false;
        }

        if (snapThis)
        {
            SnapCellToPosition(ref cellToSnapTo);
        }
    }

    void SnapCellToPosition(ref GridCell cellToSnapTo)
    {

        if (XScript.isBelowSlide)
        {
            // Clearing isBelowSlide just after means this counter drops only once per piece.
            XManager.numberBelowSlides--;
        }
        XScript.isBelowSlide = false;

        isSetToLauncher = false;
        // Only reached while IsMovingToCell is true, which only SetToLauncher sets, so
        // launcherAttached has been assigned.
        launcherAttached.Reset();

        XScript.Cell_.BackgroundScript.XConnectAtBeginning();

        if (!XScript.swipePopped)
        {
            LeanTween.cancel(TweenId);
            // isSetToLauncher was cleared above, so this takes the LeanTween branch rather than
            // redirecting the launcher.
            MoveToNewTarget(cellToSnapTo.background, LeanTweenType.easeOutCirc, _Time, 0);
        }

        IsMovingToCell = false;

    }

    /// <summary>
    /// While attached, only the launcher is retargeted and the speed, ease and delay are ignored.
    /// Otherwise the piece tweens to the cell, and tweening stays true until ActionComplete runs.
    /// </summary>
    public void MoveToNewTarget(Transform cellPosition, LeanTweenType ease, float _speed, float _delay = 0)
    {
        if (isSetToLauncher)
        {
            launcherAttached.SetTarget(cellPosition);
        }
        else
        {
            tweening = true;
            TweenId = LeanTween.move(gameObject, cellPosition, _speed).setEase(ease).setOnComplete(ActionComplete).setDelay(_delay).id;
        }
    }

    void ActionComplete()
    {
        tweening = false;
    }

    /// <summary>
    /// Cancels any move tween, detaches and resets the launcher if attached, and stops the
    /// per-frame snap check.
    /// </summary>
    public void Reset()
    {
        LeanTween.cancel(TweenId);
        if (isSetToLauncher)
        {
            launcherAttached.Reset();
            isSetToLauncher = false;
        }
        tweening = false;
        IsMovingToCell = false;
        snapAfterFall = false;
    }

}

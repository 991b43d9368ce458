/*
 * Fires the next queued X at TargetGridCell. ReadyShot takes the next X from XMScript, registers
 * it with the cell and starts DoShot. DoShot waits for the X, pushes a free Launcher upward with a
 * sideways force derived from the aim angle, picks the thrower animation from the horizontal
 * offset, and hands the launcher to the X's snap script. The canShoot and isShooting flags gate
 * firing. ResetFire reopens them 0.2 seconds into the coroutine, so a new shot can start while the
 * last one still flies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonFire : MonoBehaviour {

    public bool canShoot = true;
    public bool isShooting = false;

    /// <summary>
    /// The X of the current shot, replaced on every accepted ReadyShot.
    /// </summary>
    private X xBullet;

    public Animator _TortevoAnim;

    private const int DROP = 0;
    private const int RISE = 1;

    [SerializeField]
    private SeedThrowManager _SeedThrowManager;
    [SerializeField]
    private SoundBehaviours _Sounds;

    [SerializeField]
    private XManager XMScript;
    [SerializeField]
    private GridRestructure _GridRestructure;

    GridCell targetGridCell;

    /// <summary>
    /// Must be set before firing, since ReadyShot and DoShot dereference it.
    /// </summary>
    public GridCell TargetGridCell { get => targetGridCell; set => targetGridCell = value; }

    /// <summary>
    /// Scales both the sideways component and the whole force applied in DoShot.
    /// </summary>
    public float strengthOfThrow = 0f;
 
    bool tutorialFourComplete = false;

    public float strengthToApply;
    // Use this for initialization
    void Start () {
        canShoot = true;
        // Runs the pool search here so FindAvailableLauncher has launchers by the first shot.
        _SeedThrowManager.MStart();
    }
	
    public void OverRideFire(bool fromTortevo = false)
    {
        // Passing fromTortevo as true skips the tap sound.
        ReadyShot(fromTortevo);
    }

    public void ResetFire()
    {
        canShoot = true;
        isShooting = false;
    }
   private void ReadyShot(bool fromTortevo)
    {
        if (canShoot && !isShooting)
        {
            // Both flags change together, so further calls are ignored until ResetFire clears
            // them.
            canShoot = false;
            isShooting = true;

            xBullet = XMScript.TheNextX;

            xBullet._Animator.SetTrigger("Dropping");
            xBullet.Cell_ = TargetGridCell;
            xBullet.Cell_.AddX(xBullet, xBullet.colourX);

            xBullet.hasShot = true;

            xBullet.isGoingToHaveBubble = TargetGridCell.backgroundScript._hasBubble;
            xBullet.gameObject.SetActive(true);

            StartCoroutine(DoShot(xBullet));

            if (!fromTortevo)
            {
                _Sounds.PlayTapSFX();
            }
                  
        }
    }

    IEnumerator DoShot(X _X)
    {
        // Polls once per frame until the X reports readyToBounce; nothing is launched before then.
        while (!_X.readyToBounce)
        {
            yield return null;
        }
        PlaySoundChild.PlayStaticSFXClip(9, true);
        _Sounds.PlayVoice();
        LeanTween.cancel(_X.gameObject);
        Launcher launcher = _SeedThrowManager.FindAvailableLauncher();

        launcher.transform.position = _X.seedParentTransform.position;
        // Vector3.Angle is unsigned against straight down: a cell directly below gives 0 and one
        // level to the side gives 90. The sign is applied below from faceAngle.
        float _angle = AngleBetweenVector2(launcher.transform.position, _X.Cell_.background.position);

        float _strength = strengthOfThrow;

        //Face
       
        float faceAngle = _TortevoAnim.transform.position.x - _X.Cell_.cellPosition.x;
        // After negation, positive means the cell lies to the right. Within ±0.1 the throw is
        // straight and the angle is zeroed, and an offset of 0.5 or more picks strength 2 or -2.
        faceAngle *= -1;
        //If straight throw
        if (faceAngle > -0.1f && faceAngle < .1f)
        {
            _TortevoAnim.SetInteger("ThrowStrength", 0);
            _angle = 0;
        }
        else if (faceAngle >= 0.1f)//to  right //1st half
        {
                if(faceAngle >=0.5f)
                _TortevoAnim.SetInteger("ThrowStrength", 2);
            else
                _TortevoAnim.SetInteger("ThrowStrength", 1);
        }
        else if (faceAngle <= -0.1f)
        {
            _angle *= -1;
            //to left //2nd half
            if (faceAngle <= -0.5f)
                _TortevoAnim.SetInteger("ThrowStrength", -2);
            else
                _TortevoAnim.SetInteger("ThrowStrength", -1);
        }

        int faceThrow = Random.Range(0, 1);
        _TortevoAnim.SetInteger("faceThrow", faceThrow);
        _TortevoAnim.SetTrigger("headMove");
        _TortevoAnim.SetTrigger("Throw");

        // Kinematic bodies ignore AddForce, so this must come before the force.
        launcher._rigidBody.isKinematic = false;
        // Divides by 90, so 45 becomes 0.5. For a left target at 45 degrees with strengthOfThrow
        // 10 and strengthToApply 0.1, the angle becomes -0.5 * 1 = -0.5, up becomes (-0.5, 1, 0)
        // and the force is (-5, 10, 0).
        _angle = (_angle - 0) / (90.0f - 0.0f);
        Vector3 up = Vector3.up;

        _angle *= _strength * strengthToApply;

        up.x += (_angle);
        launcher._rigidBody.AddForce(up * _strength);

        _X.SnapScript_.SetToLauncher(ref launcher);

        // Runs once per level; NewLevel clears the flag.
        if (!tutorialFourComplete && XMScript.levelID == 3 && XMScript.worldID == 0)
        {
            tutorialFourComplete = true;
            _X.Cell.backgroundScript.TutorialFourComplete();
        }

        XMScript.FinishedWithX();
        // Counts Xs landing above a falling cell in the shared static XManager.numberBelowSlides.
        _X.isBelowSlide = CheckIfSlideBelow(_X.Cell_);
        if (_X.isBelowSlide)
        {
            XManager.numberBelowSlides++;
        }

        yield return new WaitForSeconds(0.2f);

        // Reopening here lets the player fire again while this launcher is still rising.
        ResetFire();

        // Waits for the apex, then re-aims from the launcher's current position before the snap
        // script takes over.
        yield return new WaitUntil(() => launcher._rigidBody.velocity.y <= 0);

        _angle = AngleBetweenVector2(launcher.transform.position, _X.Cell_.background.position);
        launcher.SetPositionOfLauncher(_X.seedParentTransform.position, _angle);

        _X.SnapScript_.Launch();

        yield return StartCoroutine(_GridRestructure.CheckSlides(false));

        yield return null;
    }

    private bool CheckIfSlideBelow(GridCell cell_)
    {
        // Looks one row lower in the same column; a null neighbour counts as no slide.
        GridCell cellBelow = XMScript.FindCell(cell_.row - 1, cell_.column);
        if(cellBelow != null)
        {
            if(cellBelow.gridState ==GridCell.GridCellState.MustFall || cellBelow.gridState == GridCell.GridCellState.Falling)
            {
                return true;
            }
        }
        return false;
    }

    internal void NewLevel()
    {
        tutorialFourComplete = false;
    }

    private float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 diference = vec2 - vec1;
        return Vector3.Angle(Vector3.down, diference);
    }
}

/*
 * Draws the player's finger line while the pointer is held: point 0 sits at the last confirmed
 * segment and point 1 follows the finger in world space. StartLine arms the line with a colour,
 * AddSegment and RemoveSegment move point 0 along the path, and AddAnimation places one coloured
 * particle per segment. Update polls the Input System pointer each frame and calls ResetLine as
 * soon as the press ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class XLine : MonoBehaviour
{
    public Transform fingerParent;
    public LineColours _LineCols;
    public ParticleSystem[] RedFingerLinePS;
    public ParticleSystem[] BlueFingerLinePS;
    public ParticleSystem[] PurpleFingerLinePS;
    public ParticleSystem[] TurquiseFingerLinePS;

    private int colour;
    public ParticleSystem[] fingerPs;
    internal List<Vector3> oldSegments = new List<Vector3>();
    private bool clicked;
    private Vector3 startingPos;
    private bool active;
    private int segmentCount;

    /// <summary>
    /// Colours 0 to 3 pick red, blue, purple or turquoise; any other value falls back to red.
    /// GetParticleArray uses the same mapping.
    /// </summary>
    private ParticleSystem GetParticle(int index)
    {
        switch (colour)
        {
            case 0:
                return RedFingerLinePS[index];
            case 1:
                return BlueFingerLinePS[index];
            case 2:
                return PurpleFingerLinePS[index];
            case 3:
                return TurquiseFingerLinePS[index];
        }
        return RedFingerLinePS[index];
    }

    private ParticleSystem[] GetParticleArray
    {
        get
        {
            switch (colour)
            {
                case 0:
                    return RedFingerLinePS;
                case 1:
                    return BlueFingerLinePS;
                case 2:
                    return PurpleFingerLinePS;
                case 3:
                    return TurquiseFingerLinePS;
            }
            return RedFingerLinePS;
        }
    }
    private void Start()
    {
        _LineCols.MStart();
    }

    /// <summary>
    /// Ignored while clicked is true. fingerPs is indexed by colour, so it needs at least colour +
    /// 1 entries.
    /// </summary>
    internal void StartLine(Vector3 Xposition, int _col)
    {
        if (!clicked)
        {
            _LineCols.ChangeCol(_col);
            this.colour = _col;
            segmentCount = 0;
            // The same 0.075 upward offset is applied in AddAnimation and AddSegment, so particles
            // and line points line up.
            Xposition.y += 0.075f;
            fingerPs[colour].Play();
            active = true;
            startingPos = Xposition;
            _LineCols._Line.gameObject.SetActive(true);
            _LineCols._Line.SetPosition(0, Xposition);
        }
    }
    void Update()
    {
        MUpdate();
    }

    /// <summary>
    /// Reads the pointer only while active: holding the press moves the line end, and releasing it
    /// resets the line once.
    /// </summary>
    void MUpdate()
    {


        UnityEngine.InputSystem.Pointer point = UnityEngine.InputSystem.Pointer.current;
        if (point.press.isPressed && active)
        {
            LineUpdate(point);
        }
        else if (!point.press.isPressed && active)
        {
            ResetLine();
        }
    }
    /// <summary>
    /// The particle at the current segmentCount is placed and rotated for the direction: right 0,
    /// up 90, left 180, down -90 degrees around z.
    /// </summary>
    public void AddAnimation(ShapeManager.direction dir,Vector3 pos)
    {
        pos.y += 0.075f;
        GetParticle(segmentCount).transform.position = pos;

        if (dir == ShapeManager.direction.down)
        {
            GetParticle(segmentCount).transform.eulerAngles = new Vector3(0, 0, -90);
        }
        else if (dir == ShapeManager.direction.up)
        {
            GetParticle(segmentCount).transform.eulerAngles = new Vector3(0, 0, 90);
        }
        else if (dir == ShapeManager.direction.right)
        {
            GetParticle(segmentCount).transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if (dir == ShapeManager.direction.left)
        {
            GetParticle(segmentCount).transform.eulerAngles = new Vector3(0, 0, 180);
        }

        GetParticle(segmentCount).Play();
    }
    /// <summary>
    /// Line point 0 moves to the newest segment, so the drawn line spans from it to the finger.
    /// segmentCount counts segments and picks the next particle.
    /// </summary>
    internal void AddSegment(Vector3 pos)
    {
        pos.y += 0.075f;
        _LineCols._Line.SetPosition(0,pos);
        oldSegments.Add(pos);
        segmentCount++;
    }

    /// <summary>
    /// When the last recorded segment is removed, point 0 falls back to startingPos, the point
    /// StartLine set.
    /// </summary>
    internal void RemoveSegment()
    {
        oldSegments.RemoveAt(oldSegments.Count - 1);
        GetParticle(segmentCount).Stop();
        if (oldSegments.Count > 0)
        {
            _LineCols._Line.SetPosition(0, oldSegments[oldSegments.Count - 1]);
        }
        else
        {
            _LineCols._Line.SetPosition(0, startingPos);
        }
        segmentCount--;
    }
    protected void LineUpdate(UnityEngine.InputSystem.Pointer point)
    {
        // Fixing z at 10 keeps the finger and line end at a constant depth, whatever depth
        // ScreenToWorldPoint returns.
        Vector3 pos = Camera_Control.MainCamera.GetCamera.ScreenToWorldPoint(point.position.ReadValue());
        pos.z = 10;
        fingerParent.position = pos;
        _LineCols._Line.SetPosition(1, pos);
    }

    /// <summary>
    /// Stops every finger particle, but only the segment particles for the current colour.
    /// </summary>
    internal void ResetLine()
    {
        oldSegments.Clear();
        _LineCols._Line.gameObject.SetActive(false);
        for (int i = 0; i < fingerPs.Length; i++)
        {

            fingerPs[i].Stop();
        }
        for (int i = 0; i < GetParticleArray.Length; i++)
        {

            GetParticleArray[i].Stop();
        }
        segmentCount = 0;
        active = false;
    }
}

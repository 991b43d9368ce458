/*
 * Plays the tutorial's line drawing automatically: each new point is reached by a one-second tween
 * that stretches the line and moves the tutorial hand, and canNextLine becomes true when the tween
 * ends.
 */
using UnityEngine;

public class XLineTut : XLineBase
{
    public TutorialLines _tutorialLines;
    public UITutorial _UITut;
    public Camera cam;
    public bool canNextLine = true;
    Vector3 previousPos;
    public void StartLine(Color col, Vector3 Xposition)
    {
        Xposition.y += 0.075f;
        line.ShowLine = true;
        _UITut.hand.position = Xposition;
        targets.Add(Xposition);
        previousPos = Xposition;
    }
    /// <summary>
    /// Cancels the previous tween so only the newest segment animates. Each update rebuilds the
    /// line from targets and moves its last point to the tweened position, so the line grows
    /// smoothly toward pos.
    /// </summary>
    public void Add_Segment(Vector3 pos)
    {
        pos.y += 0.075f;
        segmentCount++;
        targets.Add(pos);

        LeanTween.cancel(this.gameObject);
        LeanTween.value(this.gameObject, previousPos, pos, 1).setOnComplete(LineDrawingComplete).setEase(LeanTweenType.easeOutQuad).setOnUpdate((Vector3 val) =>
        {
                  Vector3[] targetsArray = targets.ToArray();
                  line.lineRenderer.positionCount = targetsArray.Length;
                  line.lineRenderer.SetPositions(targetsArray);
                  line.lineRenderer.SetPosition(line.lineRenderer.positionCount - 1, val);
                  _UITut.hand.position = val;
        });
        previousPos = pos;
    }

    void Update()
    {
        LineUpdate();
    }

 
    void LineDrawingComplete()
    {
        canNextLine = true;

    }

    /// <summary>
    /// Also empties the line renderer and stops any segment tween that is still running.
    /// </summary>
    internal override void ResetLine()
    {
        base.ResetLine();
        line.lineRenderer.positionCount = 0;
        LeanTween.cancel(this.gameObject);
    }
}

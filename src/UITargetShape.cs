using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the shape to trace next: its picture and name, by ShapeManager.ShapeNumbers value. A new
/// shape swaps in after the old one has left.
/// </summary>
public class UITargetShape : MonoBehaviour
{
    [SerializeField] private Animator _Anim;
    [SerializeField] private Image shapeImage;
    [SerializeField] private Text shapeText;
    [SerializeField] private Sprite[] shapeSprites;
    [SerializeField] private float swapTime = 0.3f;

    internal void InitiateShapes(int shape)
    {
        SetShape(shape);
    }

    /// <summary>
    /// The queue comes in for a new level: hidden first, shown once the swap time has passed.
    /// </summary>
    internal IEnumerator SetInitiateShapes()
    {
        _Anim.SetBool("show", false);
        yield return new WaitForSeconds(swapTime);
        _Anim.SetBool("show", true);
    }

    internal IEnumerator ShowNextShape(int shape)
    {
        _Anim.SetTrigger("next");
        yield return new WaitForSeconds(swapTime);
        SetShape(shape);
    }

    internal void WrongShape()
    {
        _Anim.SetTrigger("wrong");
    }

    private void SetShape(int shape)
    {
        shapeImage.sprite = shapeSprites[shape];
        shapeText.text = ShapeManager._ShapeNames[shape];
    }
}

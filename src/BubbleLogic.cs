/*
 * Manages an object that can ride inside a bubble. Awake saves its parent and local position. The
 * bubble animation runs only while the object is bubbled. FloatToTarget tweens it onto a new
 * parent, PopBubble pops it with particles, and Reset hides it back where it started.
 */
using UnityEngine;


public class BubbleLogic : MonoBehaviour {
    private Transform defaultParent;
    private Vector3 defaultLocalPos;
    public Animator _Anim;
    public ParticleSystem _bubblePS;

    private void Awake() {
        defaultParent = transform.parent;
        defaultLocalPos = transform.localPosition;
        // The animator stays off until IsInABubble(true), so the object rests in its default pose.
        _Anim.enabled = false;
    }
    internal void IsInABubble(bool inBubble) {
        _Anim.enabled = inBubble;
        if (inBubble) {
            _Anim.SetBool("InBubble", inBubble);
        }

    }

    internal void Reset() {
        if (_Anim != null) {
            if (_Anim.enabled) {
                _Anim.SetBool("InBubble", false);
                _Anim.Play("Default");
                _Anim.enabled = false;
            }

            gameObject.SetActive(false);
            // Re-parenting before restoring local scale and position undoes the move made by
            // FloatToTarget.
            transform.SetParent(defaultParent);
            transform.localScale = Vector3.one;
            transform.localPosition = defaultLocalPos;
        }
    }

    internal void FloatToTarget(ref Transform newParent, ref float timeToFloat, ref float delay) {
        transform.SetParent(newParent);
        // The target is the local origin, so the object ends on the new parent's pivot after delay
        // plus timeToFloat seconds.
        LeanTween.moveLocal(gameObject, Vector3.zero, timeToFloat).setDelay(delay).setEase(LeanTweenType.easeInOutQuart);
        _Anim.SetTrigger("floatingToTarget");
    }

    internal void PopBubble() {
        _Anim.SetTrigger("pop");
        _Anim.SetBool("InBubble", false);
        _bubblePS.Play();
    }
}

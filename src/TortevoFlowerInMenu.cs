/*
 * Menu flower built on Flower that rests kinematic on a horn. The Fall trigger drops it, it can be
 * pushed off under physics, and Reset returns it to its default local position and animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class TortevoFlowerInMenu : Flower
{
    public Rigidbody rb;
    internal bool activated;

    internal override void MStart()
    {
        base.MStart();
        OnHorn();
        rb.isKinematic = true;

    }

    internal void ActivateFromHorn()
    {
        _Anim.SetTrigger("Fall");
        isOnHorn = false;
    }

    internal void FlyOffHorn(ref Transform parent)
    {
        flowerTransform.SetParent(parent);
        // Zeroing x and y keeps only the random z component, so the push is along z with a
        // strength of at most 0.8.
        var randomVector = (Random.insideUnitSphere);
        randomVector.y = 0;
        randomVector.x = 0;

        rb.isKinematic = false;
        rb.AddForce(randomVector * 0.8f);
    }

    internal void Reset(ref Transform parent)
    {
        activated = false;
        flowerTransform.SetParent(parent);
        rb.isKinematic = true;
        // Clears the motion left over from flying off before the flower goes back to its default
        // position.
        rb.velocity = Vector3.zero;
        flowerTransform.localPosition = defaultPosition;
        FlowerTypeSpriteImage.gameObject.SetActive(false);
        isOnHorn = true;
        _Anim.SetTrigger("Default");
    }

    internal void ShowFlower()
    {
        _Anim.SetTrigger("Activate");
        FlowerTypeSpriteImage.gameObject.SetActive(true);
    }
}

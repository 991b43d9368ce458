/*
 * Horn flower that mirrors its sprite onto a menu partner. SetParent links both flowers and stores
 * the points owner. BlossomFlower shows the sprite on both flowers and marks the partner
 * activated. SetPhysics starts a fall, and LevelReset hides the sprite and restores the default
 * position two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Horn flower linked to a menu partner. _partnerFlower must be a TortevoFlowerInMenu, or the casts
/// throw.
/// </summary>
public class TortevoFlower : Flower
{
    private Tortevo_Points _parent;

    internal void SetParent(Tortevo_Points p, TortevoFlowerInMenu partner) {
        _parent = p;
        SetPartner(partner);
        partner.SetPartner(this);
    }

    private void ReturnFlower() {
        _parent.PlaceFlowerBack(this);
		
    }

	internal void BlossomFlower (Sprite _Sprite) {
		SetHornFlower(_Sprite);
		((TortevoFlowerInMenu)_partnerFlower).SetHornFlower(_Sprite);
        ((TortevoFlowerInMenu)_partnerFlower).activated = true;
		FlowerTypeSpriteImage.gameObject.SetActive (true);
        _Anim.SetTrigger("Activate");
        PlaySoundChild.PlayStaticSFXClip(3, true, false);
        // Moved to the last sibling so it draws above the other flowers.
        transform.SetAsLastSibling();
    }

	internal void LevelReset()
	{
		Invoke("SetPosition", 2);
		FlowerTypeSpriteImage.gameObject.SetActive(false);
	}

	void SetPosition()
	{
        _Anim.SetTrigger("Default");
		flowerTransform.localPosition = defaultPosition;
		isOnHorn = false;
	}

	internal void SetPhysics() {
        _Anim.SetTrigger("Fall");
        isOnHorn = false;
	}
}

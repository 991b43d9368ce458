/*
 * Base horn flower. MStart records where the flower starts and hides the type image, which
 * SetHornFlower fills later. OnHorn marks that the flower has arrived.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flower : MonoBehaviour
{
	public Image FlowerTypeSpriteImage;
	
    public Animator _Anim;
    
    protected Vector3 defaultPosition;
    internal Vector3 DefaultPosition { get { return defaultPosition; } }

    internal bool isOnHorn;

	[SerializeField]
    internal Transform flowerTransform;
    protected Flower _partnerFlower;

    /// <summary>
    /// Partners are linked both ways by TortevoFlower.SetParent.
    /// </summary>
    internal virtual void SetPartner (Flower flower) {
        _partnerFlower = flower;
    }

	internal virtual void MStart()
	{
		// MStart must run before the flower moves, since DefaultPosition is the tween target that
		// FlowerSpawnLogic sends the flower back to.
		defaultPosition = flowerTransform.localPosition;
		FlowerTypeSpriteImage.gameObject.SetActive (false);
	}
	
	internal void SetHornFlower(Sprite flowerS) {
		FlowerTypeSpriteImage.sprite = flowerS;
	}
	
    internal void OnHorn() {
        isOnHorn = true;
    }
}

/*
 * Drives a flower's fall with a 2D rigidbody. SetFlower places the body at the flower, gives it a
 * random mass and a small left push. Each MUpdate then copies the body's position back onto the
 * flower. MStart and Reset switch simulation and the object off.
 */
using UnityEngine;

public class FlowerRigidBody : MonoBehaviour {

    internal bool isActive;

    [SerializeField]
    private Rigidbody2D _rigidBody;
    [SerializeField]
    private Transform flowerRigidBodyTransform;

    private TortevoFlower _flower;

    internal void MStart () {
        _rigidBody.simulated = false;
        gameObject.SetActive(false);
    }

    internal void Reset () {
        isActive = false;
        _rigidBody.velocity = Vector3.zero;
        _rigidBody.simulated = false;
        gameObject.SetActive(false);
    }

    internal void SetFlower (ref TortevoFlower flower) {

		_rigidBody.mass = Random.Range(0.05f, 0.2f);
		
        gameObject.SetActive(true);
        flowerRigidBodyTransform.position = flower.flowerTransform.position;
        _rigidBody.simulated = true;
        _rigidBody.AddForce(Vector3.left * 0.03f);
        _flower = flower;
        isActive = true;
    }

    internal void MUpdate() {
        // SetFlower must have been called first, because _flower is null until then.
        _flower.flowerTransform.position = flowerRigidBodyTransform.position;
    }

}

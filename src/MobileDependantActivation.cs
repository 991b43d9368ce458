/*
 * Destroys its own GameObject immediately when Awake runs, unconditionally.
 */
using GenericUI;
using UnityEngine;
using UnityEngine.UI;

public class MobileDependantActivation : MonoBehaviour
{
    void Awake() {
        DestroyImmediate(gameObject);
    }
}

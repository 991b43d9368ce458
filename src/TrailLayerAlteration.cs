/*
 * Holds a trail renderer reference and has no behaviour of its own.
 */
using UnityEngine;

public class TrailLayerAlteration : MonoBehaviour {

    public TrailRenderer trail;
}

/*
 * Holds references to a GoalCounter and a 2D collider, with no behaviour.
 */
using UnityEngine;

public class SpiritCollider : MonoBehaviour {

    public GoalCounter _Goal;
    public Collider2D _collider2d;
}

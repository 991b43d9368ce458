using UnityEngine;

/// <summary>
/// Moves this object onto a fixed target when it starts.
/// </summary>
public class PCDependantPositions : MonoBehaviour
{
    public Transform targetPositionForPC;
    // Start is called before the first frame update
    void Start()
    {
       // targetPositionForPC must be assigned, or Start throws.
       this.transform.position = targetPositionForPC.position;
    }
}

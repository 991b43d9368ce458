/*
 * Static lookup into the positions and parent of the most recently started instance. GetFlowerPos
 * and GetFlowerTrans throw until Start has set the instance, and index must be within positions.
 */
using UnityEngine;

public class FlowerPositions : MonoBehaviour
{

    private static FlowerPositions instance;
    public Transform[] positions;

    public Transform _parent;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    public static Vector3 GetFlowerPos(int index)
    {
        return instance.positions[index].position;
    }

    internal static Transform GetFlowerTrans() {
        return instance._parent;
    }
}

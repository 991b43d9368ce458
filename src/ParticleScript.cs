using UnityEngine;

/// <summary>
/// A pooled pop effect. Score hands out only the ones that are not isActive; FlowerSpawnLogic marks
/// one in use, plays Ps at the popped cell and frees it again when it has played.
/// </summary>
public class ParticleScript : MonoBehaviour
{
    public bool isActive;
    public ParticleSystem Ps;
}

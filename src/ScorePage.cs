/*
 * Stores this object's starting world x position in a public field.
 */
using UnityEngine.UI;
using UnityEngine;

public class ScorePage : MonoBehaviour
{
    public float deafultPos;

    private void Start()
    {
        deafultPos = transform.position.x;
    }
}

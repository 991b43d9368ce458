/*
 * Declares an empty component type with no fields or methods.
 */
using UnityEngine;

namespace GameAchievements
{
    public class IOSAchievements : MonoBehaviour
    {
    }
}

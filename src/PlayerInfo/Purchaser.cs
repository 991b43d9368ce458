/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
namespace PlayerInfo
{
    public class Purchaser : MonoBehaviour
    {
    }
}

/*
 * Declares only a private static field of its own type, with no methods or lifecycle code.
 */
using UnityEngine;

namespace PlayerInfo
{
    public class ArmorGamesControl : MonoBehaviour
    {
        private static ArmorGamesControl instance;
    }
}

/*
 * A MonoBehaviour whose only method, Start, is empty, so it does nothing at runtime.
 */
using UnityEngine;

public class PlatformGOActivation : MonoBehaviour
{


    void Start()
    {
       

    }
   
}

using System.Collections;
using System.Collections.Generic;
using ES3Internal;
using UnityEngine;

/// <summary>
/// Waits timeToWait seconds after start; nothing follows the wait.
/// </summary>
public class IntroScript : MonoBehaviour {
    public float timeToWait;

    // Start is called before the first frame update
    void Start() {
        StartCoroutine(BeginIntro());
        
    }

    IEnumerator BeginIntro() {
        yield return new WaitForSeconds(timeToWait);
        
    }
   
}

/*
 * Waits three seconds after the scene starts, then loads the LevelSelect scene by name, so that
 * scene must be included in the build.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		StartCoroutine (TimerLoadGame ());
	}

	IEnumerator TimerLoadGame()
	{
		
		yield return new WaitForSeconds (3f);
		SceneManager.LoadScene ("LevelSelect");
		yield return null;
	}

}

/*
 * Plays a full-screen movie with hidden controls at start, and a coroutine loads scene index 1
 * after a fixed 4.29-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class playVideo : MonoBehaviour {

	void Start ()
	{
		Handheld.PlayFullScreenMovie ("DungeonCommandosOpening.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		StartCoroutine (WaitAndLoadMainMenu ());
	}

	IEnumerator WaitAndLoadMainMenu ()
	{
		yield return new WaitForSeconds(4.29f);
		SceneManager.LoadScene(1);
	}

}

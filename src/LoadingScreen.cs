/*
 * Shows this canvas, clears the shared level, camera and music flags, waits one second, then loads
 * the target scene asynchronously. Activation is held until loading reaches 0.9, when the flags
 * are restored and the scene is allowed to switch. Only the first call starts the coroutine. A
 * call within that second still changes the target, and an int target wins over a string one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {

	private bool isLoading = false;
	private int levelToLoadInt = -1;
	private string levelToLoadString = string.Empty;
	private bool sceneFound = true;

	public void LoadNewScene(int level) {
		levelToLoadInt = level;
		if (!isLoading) {
			StartCoroutine (LoadScene ());
			isLoading = true;
		}
	}
	public void LoadNewScene(string level) {
		levelToLoadString = level;
		if (!isLoading) {
			StartCoroutine (LoadScene ());
			isLoading = true;
		}
	}

	IEnumerator LoadScene() {
		GetComponent<Canvas> ().enabled = true;
		VariableHolder.levelActive = false;
		VariableHolder.moveCamera = false;
		VariableHolder.playMusic = false;
		// The target is read after this wait.
		yield return new WaitForSeconds(1.0f);
		AsyncOperation load = null;
		if (levelToLoadInt != -1) {
			load = SceneManager.LoadSceneAsync (levelToLoadInt);
		} else if (levelToLoadString != string.Empty) {
			load = SceneManager.LoadSceneAsync (levelToLoadString);
		} else {
			// With no target, the flags stay cleared.
			Debug.LogError ("Trying to load wrong scene");
			sceneFound = false;
		}
		if (sceneFound) {
			load.allowSceneActivation = false;
			// Unity holds progress at 0.9 while allowSceneActivation is false.
			while (load.progress < 0.9f) {
				yield return null;
			}
			VariableHolder.playMusic = true;
			VariableHolder.levelActive = true;
			VariableHolder.moveCamera = true;
			load.allowSceneActivation = true;
		}
	}
}

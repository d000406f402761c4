/*
 * Plays the logo movie while the home scene loads additively with activation held back, then lets
 * home activate and unloads this intro scene. The skip button reaches the same guarded path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using UnityEngine.SceneManagement;

public class FoxIntroView : View {
	public GameObject dummyText;

	AsyncOperation homeLoading;
	
	protected override void Start() {
        base.Start();

		homeLoading = SceneManager.LoadSceneAsync("04_Home", LoadSceneMode.Additive);
		homeLoading.allowSceneActivation = false;

		dummyText.SetActive(false);
		Handheld.PlayFullScreenMovie("logo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);

        // LoadHome runs right after the movie call, releasing activation as soon as playback
        // returns.
        LoadHome();
	}

	public void OnSkipClick() {
		LoadHome();
	}

	IEnumerator OpenHome() {
		yield return new WaitForSeconds(4);
		LoadHome();
	}

	void LoadHome() {
		if(homeLoading.allowSceneActivation) {
			return;
		}
		homeLoading.allowSceneActivation = true;
		StartCoroutine(CheckProgress());
	}

	IEnumerator CheckProgress() {
		// Unity holds progress near 0.9 until activation is allowed, so this waits for home to
		// activate before unloading the intro.
		while(homeLoading.progress < 0.98f) {
			yield return new WaitForEndOfFrame();
		}
		
        AsyncOperation unloadOperation = SceneManager.UnloadSceneAsync("02_FoxIntro");
		unloadOperation.completed += (obj) => { Resources.UnloadUnusedAssets(); };
	}
}

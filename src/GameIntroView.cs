/*
 * Shows the game intro for four seconds, or until skipped, while the home scene loads additively
 * with activation held back. Then it lets home activate and unloads the intro scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using UnityEngine.SceneManagement;

public class GameIntroView : View {
    AsyncOperation homeLoading;

    protected override void Start() {
        base.Start();

        homeLoading = SceneManager.LoadSceneAsync("04_Home", LoadSceneMode.Additive);
        homeLoading.allowSceneActivation = false;
        StartCoroutine(OpenHome());
    }

    /// <summary>
    /// A skip before the timer fires, and the timer later, both call LoadHome; only the first
    /// releases activation and starts CheckProgress.
    /// </summary>
    public void OnSkipClick() {
        LoadHome();
    }

    IEnumerator OpenHome() {
        yield return new WaitForSeconds(4);
        LoadHome();
    }

    void LoadHome() {
        // allowSceneActivation doubles as the flag recording that the home scene has already been
        // released.
        if(homeLoading.allowSceneActivation) {
            return;
        }
        homeLoading.allowSceneActivation = true;
        StartCoroutine(CheckProgress());
    }

    IEnumerator CheckProgress() {
        // Progress stalls near 0.9 until activation is allowed, so reaching 0.98 means home has
        // activated before this scene is unloaded.
        while(homeLoading.progress < 0.98f) {
            yield return new WaitForEndOfFrame();
        }
        
        AsyncOperation unloadOperation = SceneManager.UnloadSceneAsync("03_GameIntro");
        unloadOperation.completed += (obj) => { Resources.UnloadUnusedAssets(); };
    }
}

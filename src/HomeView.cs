/*
 * Turns UI button presses into events for the home mediator and carries out scene changes. Each
 * event starts with an empty handler, so raising it needs no null check. SwitchToScene loads the
 * target additively, unloads the scene this view lives in, and frees unused assets once that
 * unload completes. The Test methods load fixed scenes and unload the home scene by name.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeView : strange.extensions.mediation.impl.View {

    public event Action onOpenRewards = () => {
    };

    public event Action onOpenIAP = () => {
    };

    public event Action onStart = () => {
    };
    public event Action onSettings = () => {
    };

    public event Action onParentArea = () => {
    };

    public GameObject[] tutorialLockedItems;

    public UniformAwareView characters;

    public void SetUniforms(CharacterUniformId id) {
        characters.SetUniform(id);
    }

    public void OnStart() {
        onStart.Invoke();
    }

    public void OnSettings() {
        onSettings();
    }

    public void OnRewards() {
        onOpenRewards();
    }

    public void OnOpenIAP() {
        onOpenIAP();
    }

    public void OnParentArea() {
        onParentArea();
    }

    public void SwitchToScene(string sceneId) {
        SceneManager.LoadSceneAsync(sceneId, LoadSceneMode.Additive);
        // Unloads by this object's own scene name, so it works from whichever scene holds the
        // view.
        AsyncOperation op = SceneManager.UnloadSceneAsync(gameObject.scene.name);
        op.completed += obj => {
            Resources.UnloadUnusedAssets();
        };
    }

    public void SetTutorialLockedItems(bool locked) {
        foreach (GameObject tutorialLockedItem in tutorialLockedItems) {
            // Passing true hides every item; false shows them all.
            tutorialLockedItem.SetActive(!locked);
        }
    }

    public void LeaveApplication() {
        Application.Quit();
    }

    public void TestOnMission() {
        SceneManager.LoadSceneAsync("Mission_Heli_Countryside", LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync("04_Home");
    }

    public void TestOnHeliMission() {
        SceneManager.LoadSceneAsync("Mission_Heli_Countryside", LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync("04_Home");
    }

    public void TestOnTutorial() {
        SceneManager.LoadSceneAsync("Tutorial_House", LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync("04_Home");
    }
}

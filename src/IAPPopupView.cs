using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The shop popup: one package view per purchasable package, a restore button and a failure
/// message. Buy and restore taps go out on the view's own dispatcher as "BUY_PACK" (with the
/// package id) and "RESTORE".
/// </summary>
public class IAPPopupView : EventView {

    public event Action onClose = () => { };

    public GameObject content;
    public GameObject failureMessage;
    public Button restoreButton;
    public IAPPackageView[] packages;

    /// <summary>
    /// Starts hidden and joins the package and restore buttons to the dispatcher.
    /// </summary>
    public void Init() {
        content.SetActive(false);
        failureMessage.SetActive(false);

        foreach (var package in packages) {
            package.onPurchase += OnPackagePurchase;
        }
        restoreButton.onClick.AddListener(OnRestore);
    }

    public void Show() {
        failureMessage.SetActive(false);
        content.SetActive(true);
    }

    // event connected in button
    public void Close() {
        Singleton.Get<AudioService>().PlayEffect(AudioId.UIButtonClickedStandard);
        content.SetActive(false);
        onClose();
    }

    public void OnPurchaseFail() {
        failureMessage.SetActive(true);
    }

    /// <summary>
    /// Each package view gets the data with its own id; views without data stay as they are.
    /// </summary>
    public void SetUpPackages(List<IAPPackageData> packageData) {
        foreach (var data in packageData) {
            foreach (var package in packages) {
                if (package.id == data.id) {
                    package.SetUp(data);
                }
            }
        }
    }

    /// <summary>
    /// Loads the scene additively before unloading this view's scene, like HomeView.
    /// </summary>
    public void SwitchScene(string sceneId) {
        SceneManager.LoadSceneAsync(sceneId, LoadSceneMode.Additive);
        AsyncOperation op = SceneManager.UnloadSceneAsync(gameObject.scene.name);
        op.completed += obj => {
            Resources.UnloadUnusedAssets();
        };
    }

    private void OnPackagePurchase(string id) {
        failureMessage.SetActive(false);
        dispatcher.Dispatch("BUY_PACK", id);
    }

    private void OnRestore() {
        failureMessage.SetActive(false);
        dispatcher.Dispatch("RESTORE");
    }
}

/*
 * Shows one purchase package: a checkmark replaces the buy button once the package is owned, and a
 * tap reports the package id through onPurchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class IAPPackageView : MonoBehaviour 
{
    public string id;
    public Button button;
    public Text priceText;
    public GameObject checkmark;

    public event Action<string> onPurchase = (string a) => {};

    public void SetUp(IAPPackageData data)
    {
        checkmark.SetActive(data.purchased);
        button.gameObject.SetActive(!data.purchased);
        priceText.text = data.price;
    }

    // event connected in button
    public void OnTouch()
    {
        onPurchase(id);
    }
}

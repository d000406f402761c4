/*
 * Prepares the buy button view and hides the button's game object once the view dispatches its
 * city pack purchase event.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class FakeBuyButtonMediator : EventMediator
{
    [Inject]
    public Purchase purchase {get;set;}

    [Inject]
    public ConfigService config {get;set;}

    [Inject]
    public FakeBuyButtonView view { get; set; }

    public override void OnRegister()
    {
        view.Init();
        view.dispatcher.AddListener(FakeBuyButtonView.BUY_CITY_PACK, OnPurchaseSuccess);
    }

    private void OnPurchaseSuccess()
    {
        view.gameObject.SetActive(false);
    }
}

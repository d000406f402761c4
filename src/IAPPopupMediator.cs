/*
 * Runs the in-app purchase popup: it registers purchase callbacks, asks for purchases to be
 * initialized and fills the view with one entry per configured package. Packages bought directly,
 * or unlocked by a bought package, are marked as purchased. Buy and restore taps go to the
 * purchase service, and each tap's listener is removed while its request is pending and added back
 * on the matching outcome. A successful purchase or restore records the package through the shared
 * Purchase model and events, refreshes the list and starts a scene transition.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPPopupMediator : EventMediator
{
	private const string BACK_BUTTON_ACTION_ID = "iap";

    [Inject]
    public IAPPopupView view { get; set; }

    [Inject]
    public PurchaseService purchaseService { get; set; }
    
    [Inject]
    public Purchase purchase { get; set; }

    [Inject]
    public ConfigService config { get; set; }

    [Inject]
    public Configuration configuration { get; set; }

    [Inject]
    public UIState uiState { get; set; }

    [Inject]
    public UserState userState { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        purchaseService.SetCallbacks(OnPurchaseInit, OnPurchaseFail, OnCancel);
        dispatcher.Dispatch(EventId.INIT_PURCHASES);
        view.Init();
        dispatcher.AddListener(EventId.OPEN_IAP_POPUP, OnOpenPopup);
        view.dispatcher.AddListener("BUY_PACK", OnBuyPack);
        view.dispatcher.AddListener("RESTORE", OnRestore);
        view.onClose += OnClose;

        UpdatePackages();
    }

    private void OnDestroy()
    {
		dispatcher.RemoveListener(EventId.OPEN_IAP_POPUP, OnOpenPopup);
		view.dispatcher.RemoveListener("RESTORE", OnRestore);
		view.dispatcher.RemoveListener("BUY_PACK", OnBuyPack);
		view.onClose -= OnClose;
    }

    private void OnClose()
    {
		uiState.RemoveBackButtonAction(BACK_BUTTON_ACTION_ID);
    }

    private void OnOpenPopup()
    {
        UpdatePackages();
        view.Show();

        // An uninitialized purchase service is shown as a failure right away.
        if (!purchaseService.IsInitialized())
        {
            view.OnPurchaseFail();
        }

        uiState.AddBackButtonAction(BACK_BUTTON_ACTION_ID, view.Close);
    }

    private void UpdatePackages()
    {
        List<IAPPackageData> packageData = new List<IAPPackageData>();

        // Find city and upgrade packages the user has bought.
        List<string> unlockedPackages = new List<string>();
        // This first pass collects ids unlocked by bought packages; if bought package A lists B, B
        // is marked purchased below without being bought itself.
        foreach (Configuration.Purchase.Package package in configuration.purchases.packages)
        {
            if (userState.purchases.boughtPackages.Contains(package.id))
            {
                foreach (string id in package.unlockedPackages)
                {
                    unlockedPackages.Add(id);
                }
            }
        }

        // Create package data for the popup
        foreach (Configuration.Purchase.Package package in configuration.purchases.packages)
        {
            string id = package.id;
            string price = purchaseService.GetPrice(package.id);
            bool owned = userState.purchases.boughtPackages.Contains(id) || unlockedPackages.Contains(id);

            packageData.Add(new IAPPackageData()
            {
                id = id,
                price = price,
                purchased = owned
            });
        }

        view.SetUpPackages(packageData);
    }

    private void OnBuyPack(IEvent evt)
    {
        // Removing the listener ignores further buy taps until success, failure or cancel adds it
        // back.
        view.dispatcher.RemoveListener("BUY_PACK", OnBuyPack);
        string id = (string)evt.data;
        purchaseService.BuyProductID(id, OnPurchaseSuccess, OnPurchaseFail, OnCancel);
    }

    private void OnCancel()
    {
        view.dispatcher.AddListener("BUY_PACK", OnBuyPack);
    }

    private void OnPurchaseInit(string productID)
    {
        Debug.Log ("OnPurchaseInit " + productID);
        UpdatePurchaseModel (productID);
    }

    private void OnPurchaseSuccess(string productID)
    {
        Debug.Log ("OnPurchaseSuccess " + productID);
        UpdatePurchaseModel (productID);
        StartUITransition ();
    }

    private void UpdatePurchaseModel(string productID)
    {
        // Re-enables buying, since both the init and success callbacks end up here.
        view.dispatcher.AddListener("BUY_PACK", OnBuyPack);

        List<Configuration.Purchase.Package> packages = config.GetPurchasePackages().FindAll(item => item.id == productID);

        // Only a single exact match is recorded; zero or several matching packages leave the model
        // and events untouched.
        if (packages.Count == 1) 
        {
            purchase.packageToAdd = packages [0];
            dispatcher.Dispatch (EventId.PURCHASE_ADD_PACKAGE);
            dispatcher.Dispatch (EventId.PURCHASE_UNLOCK_PURCHASES);
        }

        UpdatePackages();

        // Hidden after any init, purchase or restore callback, whether or not a package matched.
        view.restoreButton.gameObject.SetActive(false);
    }

    private void StartUITransition()
    {
        // Stored for the transition to run later; it switches the view to the current scene.
        uiState.continueAction = () =>
        {
			view.SwitchScene(uiState.currentScene);
		};    
		uiState.RemoveBackButtonAction(BACK_BUTTON_ACTION_ID);
        dispatcher.Dispatch(EventId.UI_TRANSITION_SHOW);
    }

    private void OnPurchaseFail()
    {
        view.OnPurchaseFail();
        view.dispatcher.AddListener("BUY_PACK", OnBuyPack);
    }

    private void OnRestore()
    {
        // Further restore taps are ignored until OnRestoreFail adds the listener back; on success
        // the restore button is hidden instead.
        view.dispatcher.RemoveListener("RESTORE", OnRestore);
        purchaseService.RestorePurchases(OnPurchaseSuccess, OnRestoreFail, OnCancel);
    }

    private void OnRestoreFail()
    {
        view.OnPurchaseFail();
        view.dispatcher.AddListener("RESTORE", OnRestore);
    }
}

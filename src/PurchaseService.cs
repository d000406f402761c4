using System;
using System.Collections.Generic;
using Store;
using UnityEngine;

/// <summary>
/// The game's side of the store: starts it, asks prices, buys and restores packages.
/// </summary>
public class PurchaseService {
    private const string PRICE_PLACEHOLDER = "-,--";

    private Action<string> _onInit;

    /// <summary>
    /// The callbacks for what the store reports on its own: onInit gets each product it reports as
    /// owned. This store always starts and cancels nothing, so onFail and onCancel are not called.
    /// </summary>
    public void SetCallbacks(Action<string> onInit, Action onFail, Action onCancel) {
        _onInit = onInit;
    }

    public void Init() {
        Debug.Log("[PurchaseService::Init] Starting the store");
        StoreClient.Initialize(ownedProductIds => {
            Debug.Log("[PurchaseService::Init] Store ready");
            foreach (string productId in ownedProductIds) {
                _onInit(productId);
            }
        });
    }

    public bool IsInitialized() {
        return StoreClient.IsInitialized;
    }

    /// <summary>
    /// The store's price text, or a placeholder while the store gives none.
    /// </summary>
    public string GetPrice(string productId) {
        string price = StoreClient.GetPrice(productId);
        return price ?? PRICE_PLACEHOLDER;
    }

    /// <summary>
    /// A paid purchase calls onSuccess with the id; an unpaid one, or a store not started, onFail.
    /// </summary>
    public void BuyProductID(string productId, Action<string> onSuccess, Action onFail, Action onCancel) {
        if (!IsInitialized()) {
            Debug.LogWarningFormat("[PurchaseService::BuyProductID] Store not ready for id={0}", productId);
            onFail();
            return;
        }
        Debug.LogFormat("[PurchaseService::BuyProductID] Buying id={0}", productId);
        StoreClient.Buy(productId, paid => {
            Debug.LogFormat("[PurchaseService::BuyProductID] id={0} paid={1}", productId, paid);
            if (paid) {
                onSuccess(productId);
            } else {
                onFail();
            }
        });
    }

    /// <summary>
    /// Each restored product id but the last goes to the onInit callback, the last to onSuccess, so
    /// a restore succeeds once; a failed restore, or a store not started, calls onFail.
    /// </summary>
    public void RestorePurchases(Action<string> onSuccess, Action onFail, Action onCancel) {
        if (!IsInitialized()) {
            Debug.LogWarning("[PurchaseService::RestorePurchases] Store not ready");
            onFail();
            return;
        }
        Debug.Log("[PurchaseService::RestorePurchases] Restoring");
        StoreClient.Restore(productIds => {
            for (int i = 0; i < productIds.Count; i++) {
                (i < productIds.Count - 1 ? _onInit : onSuccess)(productIds[i]);
            }
        }, () => {
            Debug.Log("[PurchaseService::RestorePurchases] Restore failed");
            onFail();
        });
    }
}

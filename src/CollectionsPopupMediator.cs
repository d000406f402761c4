/*
 * Connects the collections popup view to app events and shared UI state. A found hidden item or an
 * open request shows the view, counts it as an active popup and registers a back-button action.
 * The view's close event undoes both, so each open is paired with one close. Finishing a
 * collection is passed on as a staff skin update.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class CollectionsPopupMediator : EventMediator
{
    private const string BACK_BUTTON_ACTION_ID = "collections";

    [Inject]
    public CollectionsPopupView view { get; set; }

    [Inject]
    public UIState uiState { get; set; }

    [Inject]
    public AudioService audioService { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();
        view.Init();
        dispatcher.AddListener(EventId.HO_ITEM_FOUND, OnHiddenItemFound);
        dispatcher.AddListener(EventId.OPEN_COLLECTION_POPUP, ShowPopup);
        // view.OnClose raises onClose, so both the back button and the close button end up in
        // OnClose below.
        view.onClose += OnClose;
        view.onCollectionCompleted += OnCollectionCompleted;
    }

	private void OnDestroy()
	{
        dispatcher.RemoveListener(EventId.HO_ITEM_FOUND, OnHiddenItemFound);
		dispatcher.RemoveListener(EventId.OPEN_COLLECTION_POPUP, ShowPopup);

		view.onClose -= OnClose;
        view.onCollectionCompleted -= OnCollectionCompleted;
	}

    private void ShowPopup()
    {
        view.Show();
        uiState.AddActivePopup();
        uiState.AddBackButtonAction(BACK_BUTTON_ACTION_ID, view.OnClose);
    }    

    private void OnHiddenItemFound()
    {
        view.Show(true);
        audioService.PlayEffect(AudioId.UICollectionSuccess);
        uiState.AddActivePopup();
        uiState.AddBackButtonAction(BACK_BUTTON_ACTION_ID, view.OnClose);
    }

	private void OnClose()
	{
		uiState.RemoveActivePopup();
		uiState.RemoveBackButtonAction(BACK_BUTTON_ACTION_ID);
	}

    private void OnCollectionCompleted()
    {
        dispatcher.Dispatch(EventId.HOUSE_UPDATE_STAFF_SKIN);
    }
}

/*
 * Turns a found hidden object into saved progress. HiddenObjectView raises onFound, and the
 * mediator looks through the configured room collections for the first room that lists the item.
 * It then updates that room's collection in UserState, creating the collection on first use.
 * Finally it stores the item in HiddenObjects, saves, and announces the find.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;

/// <summary>
/// Records a found item in the collection of the room that lists it; a full collection raises its
/// upgrade level and starts again empty.
/// </summary>
public class HiddenObjectMediator : EventMediator {

    [Inject]
    public HiddenObjectView view { get; set; }
    [Inject]
    public Configuration configuration { get; set; }
    [Inject]
    public UserState userState { get; set; }
    [Inject]
    public HiddenObjects hiddenObjects { get; set; }

    public override void OnRegister() {
        base.OnRegister();
        // Subscribed on register and removed in Unity's OnDestroy.
        view.onFound += OnFound;
    }

    private void OnDestroy() {
        view.onFound -= OnFound;
    }

    private void OnFound(string itemId) {
        // Only the first room that lists the item is updated. An item listed in no room changes
        // nothing and dispatches no event.
        foreach (KeyValuePair<string, List<string>> roomItems in configuration.hiddenObject.collections) {
            if (!roomItems.Value.Contains(itemId)) {
                continue;
            }
            UserState.Collection collection = userState.collections.Find(obj => obj.id == roomItems.Key);
            if (collection == null) {
                collection = new UserState.Collection { id = roomItems.Key };
                userState.collections.Add(collection);
            }
            // Finding an item twice does not add it twice.
            if (!collection.collectedItems.Contains(itemId)) {
                collection.collectedItems.Add(itemId);
            }
            // Take a room with 3 items: the third distinct find makes the count 3. The level rises
            // by one but never past 3, and the list empties for the next round.
            if (collection.collectedItems.Count == roomItems.Value.Count) {
                collection.upgradeLevel = System.Math.Min(collection.upgradeLevel + 1, 3);
                collection.collectedItems.Clear();
            }
            // currentItem is set before HO_ITEM_FOUND so that listeners can read which item and
            // room it was.
            hiddenObjects.currentItem = new HiddenObjects.Item { id = itemId, roomId = roomItems.Key };
            dispatcher.Dispatch(EventId.SAVE_USER_STATE);
            dispatcher.Dispatch(EventId.HO_ITEM_FOUND);
            return;
        }
    }
}

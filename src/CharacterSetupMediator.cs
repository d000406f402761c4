/*
 * Applies a character skin to the view's room, both on registration and on each
 * HOUSE_UPDATE_STAFF_SKIN event. It combines the room's configured character skin, the
 * localization's uniform and the helmet from the user's collection for that room, then passes the
 * result to the view. An unknown room id logs an error and leaves the skin unchanged.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;

public class CharacterSetupMediator : EventMediator {

	// region: State

	[Inject]
	public CharacterSetupView view { get; set; }
	[Inject]
	public ConfigService configurationService { get; set; }
	[Inject]
	public UserState userState { get; set; }
	[Inject]
	public Localization localization { get; set; }

	// region: Setup

	public override void OnRegister () {
		base.OnRegister();

		// region: Global events

		dispatcher.AddListener(EventId.HOUSE_UPDATE_STAFF_SKIN, OnUpdateSkin);

		SetSkin();
	}

	// region: Event listeners

	void OnDestroy () {

		// region: Global events

		dispatcher.RemoveListener(EventId.HOUSE_UPDATE_STAFF_SKIN, OnUpdateSkin);
	}

	void OnUpdateSkin (IEvent payload) {
		SetSkin();
	}

	// region: Event handling

	void SetSkin () {
		Dictionary<string, RoomData> dictionary = configurationService.GetRooms();
		if(dictionary.ContainsKey(view.roomId)) {
			var skinId = dictionary[view.roomId].characterSkin;
			var helmetId = CharacterHelmetId.Default;
			List<UserState.Collection> result = userState.collections.FindAll(obj => {
				return (obj.id == view.roomId);
			});
			// A helmet is taken only when exactly one collection matches the room; no match or
			// duplicates fall back to the default helmet.
			if(result.Count == 1) {
				helmetId = result[0].GetHelmetId();
			}

			view.SetSkin(new CharacterSkinData() {
				character = skinId,
				uniform = localization.uniformId,
				helmet = helmetId,
			});

			// Arguments are ordered skin, room, helmet, which is why the text uses {0}, {2}, {1}.
			UnityEngine.Debug.LogFormat("[CharacterSetupMediator::SetSkin] Setting skinId={0}/helmetId={2} for roomId={1}", skinId, view.roomId, helmetId);
		} else {
			UnityEngine.Debug.LogErrorFormat("[CharacterSetupMediator::SetSkin] Failed to setup character skin for roomId={0}", view.roomId);
		}
	}

}

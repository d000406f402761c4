/*
 * Reads its room id from the required RoomId component in Awake and forwards skin changes to the
 * character's Spine controller.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

[RequireComponent(typeof(RoomId))]
public class CharacterSetupView : View {

	// region: Components

	public CharacterSpineController spineController;

	// region: Properties

	public string roomId { get; private set; }

	// region: Setup

	protected override void Awake () {
		base.Awake();

		roomId = GetComponent<RoomId>().id;
	}

	// region: Controls

	public void SetSkin (CharacterSkinData data) {
		spineController.SetSkin(data);
	}

}

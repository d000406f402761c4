using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

/// <summary>
/// Shows the rescued cat when the house opens after a cat rescue mission.
/// </summary>
public class HouseCatsMediator : Mediator {

	// region: State

	[Inject]
	public HouseCatsView view { get; set; }
	[Inject]
	public Mission mission { get; set; }

	// region: Setup

	public override void OnRegister () {
		base.OnRegister();

		// region: View events

		view.onStart += OnStart;
	}

	// region: Event listeners

	void OnDestroy () {

		// region: View events

		view.onStart -= OnStart;
	}

	// region: View Events

	void OnStart () {
		// Both the mission type and a non-null skin id are needed; otherwise all cats stay hidden.
		if(mission.lastMissionType == MissionTypeId.RescueCat && mission.lastRescuedCatSkinId != null) {
			UnityEngine.Debug.LogFormat("[HouseCatsMediator::OnStart] Activating cat with skinId={0}", mission.lastRescuedCatSkinId);
			view.ActivateCatWithSkin(mission.lastRescuedCatSkinId);
		}
	}

}

/*
 * Event mediator for the game intro; its registration only defers to the base.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class GameIntroMediator: EventMediator {
	public GameIntroMediator() {}

	public override void OnRegister() {
		base.OnRegister();
	}
}

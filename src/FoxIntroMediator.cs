/*
 * Event mediator for the logo intro view; it adds no behaviour.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class FoxIntroMediator: EventMediator {
	public FoxIntroMediator() {}
}

/*
 * Shows or hides the house button object when its mediator asks.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;


public class TutorialHideHouseButtonView : View
{
	public GameObject houseButton;

	public void SetHouseButtonVisible(bool isVisible){
		houseButton.SetActive (isVisible);
	}
}

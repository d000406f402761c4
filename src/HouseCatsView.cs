/*
 * Hides all cats on wake, then on Start raises onStart so a listener can activate one random cat
 * with a given skin, shown and set to move.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class HouseCatsView : View {

	// region: Events

	public event System.Action onStart = () => { };

	// region: Components

	public CatController[] cats;

	// region: Setup

	protected override void Awake () {
		base.Awake();

		foreach(var cat in cats) {
			cat.gameObject.SetActive(false);
		}
	}

	protected override void Start () {
		base.Start();

		onStart();
	}

	public void ActivateCatWithSkin (string skinId) {
		var r = UnityEngine.Random.Range(0, cats.Length);
		for(var i = 0; i < cats.Length; i++) {
			var cat = cats[i];

			cat.gameObject.SetActive(i == r);
			if(i == r) {
				cat.SetSkin(skinId);
				cat.SetIdleState(CatController.IdleState.Move);
			}
		}
	}

}

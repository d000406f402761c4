/*
 * Shows the house button only when the progress marker already exists; on the first registration
 * the button stays hidden, the marker is added and the user state is saved.
 */
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

public class TutorialHideHouseButtonMediator : EventMediator 
{
	[Inject]
	public TutorialHideHouseButtonView view { get; set; }

	[Inject]
	public UserState userState { get;  set; }

	public override void OnRegister() 
	{
		base.OnRegister ();
		view.SetHouseButtonVisible (userState.HasProgressMarker ("tutm0h"));

		if (!userState.HasProgressMarker ("tutm0h")) {
			userState.AddProgressMarker ("tutm0h");
			dispatcher.Dispatch (EventId.SAVE_USER_STATE);
		}
	}	
}

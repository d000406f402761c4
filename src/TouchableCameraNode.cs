/*
 * Asks the house camera for a one-second move to its node when touched.
 */
using UnityEngine;

public class TouchableCameraNode : MonoBehaviour {

	public CameraControllerHouseView cameraController;
	public CameraNode cameraNode;

	public void OnTouched () {
		cameraController.RequestToMoveToNode(cameraNode, 1f, () => { });
	}

}

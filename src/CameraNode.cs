/*
 * Marks a camera target with its orthographic size and its neighbours by swipe direction, which
 * the house camera follows when panning.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraNode : MonoBehaviour {

	public float cameraSize;
	public List<Connection> connections;

	public float x { get { return transform.position.x; }}
	public float y { get { return transform.position.y; }}

	[System.Serializable]
	public class Connection {
		public Direction direction;
		public CameraNode node;

		public enum Direction {
			Up,
			Right,
			Down,
			Left,
		}
	}
}

/*
 * Moves an object in a loop: it starts at a random point inside the start collider's bounds, moves
 * linearly 40 units along x, then starts again from a new random point.
 */
using UnityEngine;
using DG.Tweening;

public class CloudMover : MonoBehaviour {

	public BoxCollider start;
	
	private void Start() {
		ResetPosition();
	}
	
	private void ResetPosition() {
		float x = start.transform.position.x;
		float y = start.transform.position.y;
		// Half extents, so the random point stays inside the box: a box 10 wide centred at x=0
		// gives x in -5..5.
		float ySize = start.bounds.size.y/2;
		float xSize = start.bounds.size.x/2;
		
		x = Random.Range(x - xSize, x + xSize);
		y = Random.Range(y - ySize, y + ySize);
		transform.position = new Vector3(x, y, 0);
		// Integer Random.Range excludes its upper bound, so each pass lasts 60 to 79 whole
		// seconds.
		Tweener move = transform.DOMoveX(x + 40, Random.Range(60, 80)).OnComplete(ResetPosition);
		move.SetEase(Ease.Linear);
	}
}

using UnityEngine;

/// <summary>
/// Copies only the ticked axes from target plus offset; unticked axes keep this object's own value.
/// </summary>
public class ObjectFollower : MonoBehaviour {

	/// <summary>
	/// The Vector3 position offset to be applied from our target (zero default)
	/// </summary>
	public Vector3 offset = Vector3.zero;
		
	/// <summary>
	/// true if we want our x axis to match (false default)
	/// </summary>
	public bool x = false;
	
	/// <summary>
	/// true if we want our y axis to match (false default)
	/// </summary>
	public bool y = false;
	
	/// <summary>
	/// true if we want our z axis to match (false default)
	/// </summary>
	public bool z = false;
	
	/// <summary>
	/// GameObject that we are tracking this objects position to (empty default)
	/// </summary>
	public GameObject target;
	
	void Update () {
		// target must be set whenever any axis is ticked.
		if (x || y || z)
		{
			Vector3 myPos = transform.position;
			if (x)
				myPos.x = target.transform.position.x + offset.x;
			if (y)
				myPos.y = target.transform.position.y + offset.y;
			if (z)
				myPos.z = target.transform.position.z + offset.z;
			
			transform.position = myPos;
		}
	}
	
	/// <summary>
	/// Called by Unity on editor reset; it restores the defaults and leaves target unchanged.
	/// </summary>
	void Reset () {
		offset = Vector3.zero;
		x = y = z = false;
	}
}

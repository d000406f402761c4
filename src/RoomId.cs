using UnityEngine;

/// <summary>
/// Names the room (a key of the configuration's rooms) that the object on it belongs to.
/// </summary>
public class RoomId : MonoBehaviour {
    public string id;
}

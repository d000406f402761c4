/*
 * A corner marker whose x and y read the current world position on each access, with a values
 * array that Interpolation2D indexes; an editor icon marks it in the scene.
 */
using UnityEngine;

public class Interpolation2DPosition : MonoBehaviour
{
    public float x => transform.position.x;
    public float y => transform.position.y;
    public float[] values;
    
    void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "InterpolationLocationIcon.png", true);
    }
}

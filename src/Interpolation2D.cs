/*
 * Bilinear interpolation over a rectangle defined by four corner markers, each holding an array of
 * values. GetValue blends one value along x on the top edge and on the bottom edge, then blends
 * those two results along y. SetFromCollider2D can place the corners on the bounds of an attached
 * BoxCollider2D.
 */
using UnityEngine;

public class Interpolation2D : MonoBehaviour
{
    public Interpolation2DPosition upRight;
    public Interpolation2DPosition upLeft;
    public Interpolation2DPosition downRight;
    public Interpolation2DPosition downLeft;

    public float GetValue(float x, float y, int index)
    {
        var left = GetInterpolation(
            upLeft.x, upRight.x,
            upLeft.values[index], upRight.values[index],
            x);

        var right = GetInterpolation(
            downLeft.x, downRight.x,
            downLeft.values[index], downRight.values[index],
            x);

        // Example: a top blend of 4, a bottom blend of 2, bottom y 0, top y 10 and y 5 give 3.
        // Outside the corners the formula extrapolates rather than clamping.
        return GetInterpolation(downLeft.y, upLeft.y, right, left, y);
    }

    /// <summary>
    /// Linear map of x from x1..x2 onto y1..y2: x1=0, x2=10, y1=2, y2=4 and x=5 give 3. The two x
    /// values must differ.
    /// </summary>
    private float GetInterpolation(float x1, float x2, float y1, float y2, float x)
    {
        return (x - x1) / (x2 - x1) * (y2 - y1) + y1;
    }

    public void SetFromCollider2D()
    {
        var collider = GetComponent<BoxCollider2D>();
        if (collider != null)
        {
            // Each bound is the offset plus or minus half the size: offset (0,0) and size (4,2)
            // give x from -2 to 2 and y from -1 to 1.
            var xMin = collider.offset.x - collider.size.x/2;
            var xMax = collider.offset.x + collider.size.x/2;
            var yMin = collider.offset.y - collider.size.y/2;
            var yMax = collider.offset.y + collider.size.y/2;

            downLeft.transform.localPosition = new Vector3(xMin, yMin);
            upLeft.transform.localPosition = new Vector3(xMin, yMax);
            downRight.transform.localPosition = new Vector3(xMax, yMin);
            upRight.transform.localPosition = new Vector3(xMax, yMax);
        }
    }
}

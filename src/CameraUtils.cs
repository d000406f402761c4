/*
 * Measures how many world units one screen pixel spans by projecting two screen points one pixel
 * apart, and also gives the inverse.
 */
using UnityEngine;

public static class CameraUtils
{
    public static float UnitsPerPixel(this Camera cam)
    {
        var a = cam.ScreenToWorldPoint(Vector2.zero);
        var b = cam.ScreenToWorldPoint(Vector2.right);
        return Vector3.Distance(a, b);
    }
    public static float PixelsPerUnit(this Camera cam) { return 1 / UnitsPerPixel(cam); }
}

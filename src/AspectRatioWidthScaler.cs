using UnityEngine;

/// <summary>
/// Widens the camera on screens narrower than the reference aspect, so the authored width stays
/// visible. Camera sizes are multiplied by cameraSizeScaleFactor.
/// </summary>
public class AspectRatioWidthScaler : MonoBehaviour {
    public float referenceAspect = 16f / 9f;

    public float cameraSizeScaleFactor { get; private set; } = 1f;

    /// <summary>
    /// 1 at the reference aspect or wider; 4:3 against 16:9 gives 1.33.
    /// </summary>
    public void UpdateCameraSizeScaleFactor() {
        float aspect = Screen.width / (float)Screen.height;
        cameraSizeScaleFactor = Mathf.Max(1f, referenceAspect / aspect);
    }
}

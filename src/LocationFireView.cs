/*
 * Shows one burning spot whose flame size and smoke rate shrink as its put-out progress grows,
 * until Extinguish hides the flame and stops the smoke.
 */
using DG.Tweening;
using UnityEngine;

public class LocationFireView : MonoBehaviour
{
    public ParticleSystem smoke;
    public GameObject fire;

    private Vector3 _fireInitialScale;
    private float _smokeInitialEmission;

    public float progress { get; private set; }

    /// <summary>
    /// The initial scale and smoke rate are cached, so SetProgress always scales from the starting
    /// look rather than the last one.
    /// </summary>
    void Awake()
    {
        _fireInitialScale = fire.transform.localScale;
        _smokeInitialEmission = smoke.emission.rateOverTime.constant;
    }

    public void SetProgress(float newProgress)
    {
        progress = newProgress;
        
        // Progress 0 keeps full size and progress 1 leaves 30%; progress 0.5 gives 0.65.
        var scale = (1f - progress * 0.7f);
        fire.transform.localScale = _fireInitialScale * scale;
            
        // The module and curve are copied, changed and assigned back, so the new rate takes
        // effect.
        var emission = smoke.emission;
        var rateOverTime = emission.rateOverTime;
        rateOverTime.constant = _smokeInitialEmission * scale;
        emission.rateOverTime = rateOverTime;
    }
    
    public void Extinguish()
    {
        fire.gameObject.SetActive(false);
        smoke.Stop();
    }
}

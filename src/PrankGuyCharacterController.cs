using UnityEngine;
using Spine.Unity;

/// <summary>
/// The prank character: a boss-like figure dressed in the region's base and the uniform.
/// </summary>
public class PrankGuyCharacterController : MonoBehaviour {

    public SkeletonAnimation skeletonAnimation;

    public void SetSkin(CharacterSkinData data) {
        skeletonAnimation.Initialize(true);
        SpineSkineUtils.SetBossSkin(skeletonAnimation, data);
    }
}

using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules the game rests on: how characters are dressed.
/// </summary>
public class RulesTests : GameTest {

    /// <summary>
    /// A skeleton whose skins overlap, so the order of the merges shows in which skin wins a slot.
    /// </summary>
    private static Spine.Skeleton OverlappingSkins() {
        SkeletonDataAsset asset = new SkeletonDataAsset {
            skeletonJSON = new TextAsset("{\"skins\": {"
                + "\"figure2\": [\"body\", \"breast\", \"helmet\"], \"figure4\": [\"body\"],"
                + "\"uniform3\": [\"body\", \"breast\", \"helmet\"],"
                + "\"breast-male-u3\": [\"breast\", \"helmet\"], \"breast-female-u3\": [\"breast\"],"
                + "\"helmet-u3\": [\"helmet\"], \"helmet-gold\": [\"helmet\"]}, \"animations\": {}}")
        };
        return new Spine.Skeleton(asset.GetSkeletonData(true));
    }

    private static Dictionary<string, string> Slots(Spine.Skeleton skeleton) {
        return skeleton.Skin.Attachments.ToDictionary(pair => pair.Key.name, pair => pair.Value.Name);
    }

    [Fact]
    public void StaffSkinMergesUniformThenBreastThenHelmetByGenderAndHelmet() {
        Spine.Skeleton male = OverlappingSkins();
        SpineSkineUtils.SetStaffSkin(male, new CharacterSkinData { character = "figure2", uniform = CharacterUniformId.Uniform3, helmet = CharacterHelmetId.Default });
        Assert.Equal(new Dictionary<string, string> { { "body", "uniform3" }, { "breast", "breast-male-u3" }, { "helmet", "helmet-u3" } }, Slots(male));

        Spine.Skeleton female = OverlappingSkins();
        SpineSkineUtils.SetStaffSkin(female, new CharacterSkinData { character = "figure4", uniform = CharacterUniformId.Uniform3, helmet = CharacterHelmetId.Gold });
        Assert.Equal(new Dictionary<string, string> { { "body", "uniform3" }, { "breast", "breast-female-u3" }, { "helmet", "helmet-gold" } }, Slots(female));

        // Skeletons of one asset share its skins: dressing another figure2 leaves the first as it was.
        SpineSkineUtils.SetStaffSkin(new Spine.Skeleton(male.data), new CharacterSkinData { character = "figure2", uniform = CharacterUniformId.Uniform3, helmet = CharacterHelmetId.Gold });
        Assert.Equal("helmet-u3", Slots(male)["helmet"]);
    }
}

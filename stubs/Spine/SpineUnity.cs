// Stand-in for the Spine Unity runtime (skeleton data asset and the SkeletonAnimation / SkeletonGraphic components; no rendering).
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Spine.Unity {
    public class SkeletonDataAsset {
        public TextAsset skeletonJSON;
        SkeletonData skeletonData;

        // Parses the placeholder once: { "skins": { name: [slot, ...] }, "animations": { name: seconds } }.
        // Slot indices follow the order in which slots first appear in the file.
        public SkeletonData GetSkeletonData(bool quiet) {
            if (skeletonData != null) {
                return skeletonData;
            }
            var data = new SkeletonData();
            var slots = new Dictionary<string, int>();
            using (JsonDocument document = JsonDocument.Parse(skeletonJSON.text)) {
                JsonElement root = document.RootElement;
                if (root.TryGetProperty("skins", out JsonElement skins)) {
                    foreach (JsonProperty skinProperty in skins.EnumerateObject()) {
                        var skin = new Skin(skinProperty.Name);
                        foreach (JsonElement slot in skinProperty.Value.EnumerateArray()) {
                            string slotName = slot.GetString();
                            if (!slots.TryGetValue(slotName, out int slotIndex)) {
                                slotIndex = slots.Count;
                                slots[slotName] = slotIndex;
                            }
                            skin.Attachments[new Skin.AttachmentKeyTuple(slotIndex, slotName)] = new Attachment(skin.Name);
                        }
                        data.AddSkin(skin);
                    }
                }
                if (root.TryGetProperty("animations", out JsonElement animations)) {
                    foreach (JsonProperty animation in animations.EnumerateObject()) {
                        data.AddAnimation(new Animation(animation.Name, animation.Value.GetSingle()));
                    }
                }
            }
            skeletonData = data;
            return skeletonData;
        }
    }

    // The part both Spine components share: a skeleton and its animation state, built from the asset.
    public class SkeletonRenderer : MonoBehaviour {
        public SkeletonDataAsset skeletonDataAsset;
        [System.NonSerialized] Skeleton skeletonValue;
        [System.NonSerialized] AnimationState stateValue;

        // Built on first use when the asset was set after Awake (the host sets it after AddComponent).
        public Skeleton skeleton {
            get {
                Initialize(false);
                return skeletonValue;
            }
        }

        public AnimationState state {
            get {
                Initialize(false);
                return stateValue;
            }
        }

        // Builds the skeleton and its animation state from the asset; overwrite rebuilds them.
        public void Initialize(bool overwrite) {
            if (skeletonValue != null && !overwrite) {
                return;
            }
            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            skeletonValue = new Skeleton(data);
            stateValue = new AnimationState(data);
        }

        // A new component (a clone too) builds its own skeleton and state.
        void Awake() {
            if (skeletonDataAsset != null) {
                Initialize(true);
            }
        }

        void Update() {
            if (stateValue != null) {
                stateValue.Update(Time.deltaTime);
                stateValue.Apply(skeletonValue);
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer {
    }

    // The UI version names its skeleton and state with capitals.
    public class SkeletonGraphic : SkeletonRenderer {
        public Skeleton Skeleton {
            get { return skeleton; }
        }

        public AnimationState AnimationState {
            get { return state; }
        }
    }
}

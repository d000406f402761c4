// Stand-in for the Spine runtime (skeletons, skins, animation state and timing; no bones or rendering).
using System;
using System.Collections.Generic;

namespace Spine {
    public class Attachment {
        public string Name { get; }

        public Attachment(string name) {
            Name = name;
        }
    }

    public class Skin {
        public struct AttachmentKeyTuple : IEquatable<AttachmentKeyTuple> {
            public readonly int slotIndex;
            public readonly string name;

            public AttachmentKeyTuple(int slotIndex, string name) {
                this.slotIndex = slotIndex;
                this.name = name;
            }

            public bool Equals(AttachmentKeyTuple other) {
                return slotIndex == other.slotIndex && name == other.name;
            }

            public override bool Equals(object obj) {
                return obj is AttachmentKeyTuple other && Equals(other);
            }

            public override int GetHashCode() {
                return HashCode.Combine(slotIndex, name);
            }
        }

        public string Name { get; }
        public Dictionary<AttachmentKeyTuple, Attachment> Attachments { get; } = new Dictionary<AttachmentKeyTuple, Attachment>();

        public Skin(string name) {
            Name = name;
        }
    }

    public class Animation {
        public string Name { get; }
        public float duration;

        public Animation(string name, float duration) {
            Name = name;
            this.duration = duration;
        }
    }

    public class SkeletonData {
        readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        internal void AddSkin(Skin skin) {
            skins[skin.Name] = skin;
        }

        internal void AddAnimation(Animation animation) {
            animations[animation.Name] = animation;
        }

        public Skin FindSkin(string skinName) {
            return skins.TryGetValue(skinName, out Skin skin) ? skin : null;
        }

        public Animation FindAnimation(string animationName) {
            return animations.TryGetValue(animationName, out Animation animation) ? animation : null;
        }
    }

    public class Skeleton {
        public SkeletonData data;
        public bool flipX;

        public Skeleton(SkeletonData data) {
            this.data = data;
        }

        public Skin Skin { get; private set; }

        // Same value as flipX (the runtime has both names).
        public bool FlipX {
            get { return flipX; }
            set { flipX = value; }
        }

        public void SetSkin(Skin newSkin) {
            Skin = newSkin;
        }

        // No bones or slots to put back: the pose is the placeholder's only state.
        public void SetToSetupPose() {
        }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry {
        internal TrackEntry next;
        internal double delay;       // start time, on the previous entry's clock
        internal double trackTime;
        internal int completions;

        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }

        public event TrackEntryDelegate Complete;

        internal void OnComplete() {
            Complete?.Invoke(this);
        }

        // Track time at which the next play of this entry ends.
        internal double NextCompleteTime() {
            double duration = Animation.duration;
            if (Loop) {
                return duration > 0 ? duration * (completions + 1) : double.MaxValue;
            }
            return completions == 0 ? duration : double.MaxValue;
        }
    }

    public class AnimationState {
        const double Epsilon = 1e-5;    // frame times are summed floats
        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) {
            this.data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
            TrackEntry entry = NewEntry(animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // Queued after the last entry of the track: at the end of its play (a looping one: the end of its
        // current pass) plus delay when delay > 0; at once when the track is empty.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
            TrackEntry entry = NewEntry(animationName, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) {
                last = last.next;
            }
            double duration = last.Animation.duration;
            double end = duration;
            if (last.Loop && duration > 0) {
                end = duration * (1 + (int)(last.trackTime / duration + Epsilon));
            }
            // In the Spine runtime a delay above zero counts from the start of the previous entry,
            // and one at or below zero is added to that entry's end, so a negative delay starts it
            // early; here the wait always runs from the previous end, and a negative delay counts
            // as zero.
            entry.delay = end + Math.Max(delay, 0f);
            last.next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTracks() {
            tracks.Clear();
        }

        // Poses the skeleton; the placeholder has nothing to pose.
        public void Apply(Skeleton skeleton) {
        }

        // Advances every track: fires Complete at the end of each play and starts queued entries in order.
        public void Update(float delta) {
            for (int i = 0; i < tracks.Count; i++) {
                TrackEntry entry = tracks[i];
                if (entry == null) {
                    continue;
                }
                entry.trackTime += delta;
                while (i < tracks.Count && tracks[i] == entry) {
                    double completeAt = entry.NextCompleteTime();
                    TrackEntry next = entry.next;
                    if (next != null && next.delay <= entry.trackTime + Epsilon && next.delay < completeAt) {
                        next.trackTime = Math.Max(entry.trackTime - next.delay, 0);
                        tracks[i] = next;
                        entry = next;
                    } else if (completeAt <= entry.trackTime + Epsilon) {
                        entry.completions++;
                        entry.OnComplete();
                    } else {
                        break;
                    }
                }
            }
        }

        TrackEntry NewEntry(string animationName, bool loop) {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null) {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            return new TrackEntry { Animation = animation, Loop = loop };
        }

        void SetCurrent(int trackIndex, TrackEntry entry) {
            while (tracks.Count <= trackIndex) {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
        }
    }
}

// Stand-in for the Spine runtime: skeleton data holds slot and animation names that the host
// gives it (reading skeleton files is the renderer's and is not rebuilt); skeletons keep colours
// and the animation each track plays.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public Animation(string name) { Name = name; }
    }

    public class SkeletonData
    {
        public readonly List<string> slots = new List<string>();
        public readonly List<Animation> animations = new List<Animation>();

        public SkeletonData(IEnumerable<string> slotNames, IEnumerable<string> animationNames)
        {
            slots.AddRange(slotNames);
            animations.AddRange(animationNames.Select(n => new Animation(n)));
        }

        public Animation FindAnimation(string animationName) { return animations.FirstOrDefault(a => a.Name == animationName); }
    }

    public class Slot
    {
        public string Name { get; }
        public float R = 1f, G = 1f, B = 1f, A = 1f;
        public Slot(string name) { Name = name; }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public float R = 1f, G = 1f, B = 1f, A = 1f;
        public readonly List<Slot> Slots;

        public Skeleton(SkeletonData data)
        {
            Data = data;
            Slots = data.slots.Select(n => new Slot(n)).ToList();
        }

        public Slot FindSlot(string slotName) { return Slots.FirstOrDefault(s => s.Name == slotName); }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        public readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            // This stub only records the entry and accepts a null animation, while the Spine
            // runtime throws on null and also advances and mixes animations over time.
            return tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop };
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.R = color.r; skeleton.G = color.g; skeleton.B = color.b; skeleton.A = color.a;
        }

        public static void SetColor(this Slot slot, Color color)
        {
            slot.R = color.r; slot.G = color.g; slot.B = color.b; slot.A = color.a;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonData skeletonData;
        /// <summary>
        /// This stub returns the stored data and ignores quiet, where the Spine runtime reads the
        /// skeleton file.
        /// </summary>
        public SkeletonData GetSkeletonData(bool quiet) { return skeletonData; }
    }

    public interface ISkeletonComponent
    {
        Skeleton Skeleton { get; }
    }

    public class SkeletonAnimation : MonoBehaviour, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public Skeleton Skeleton { get; private set; }
        public AnimationState AnimationState { get; private set; }

        void Awake()
        {
            if (skeletonDataAsset != null) Initialize(false);
        }

        public void Initialize(bool overwrite)
        {
            if (Skeleton != null && !overwrite) return;
            Skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            AnimationState = new AnimationState();
        }

        public static SkeletonAnimation NewSkeletonAnimationGameObject(SkeletonDataAsset skeletonDataAsset)
        {
            var sa = new GameObject("New Spine GameObject").AddComponent<SkeletonAnimation>();
            sa.skeletonDataAsset = skeletonDataAsset;
            sa.Initialize(false);
            return sa;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SpineSlot : System.Attribute
    {
        /// <summary>
        /// This stub drops its arguments, while Spine's attributes keep them for the inspector's
        /// pickers.
        /// </summary>
        public SpineSlot(string startsWith = "", string dataField = "") { }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SpineAnimation : System.Attribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "") { }
    }
}

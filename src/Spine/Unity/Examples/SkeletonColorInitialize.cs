/*
 * Tints a Spine skeleton once at startup. Start finds the skeleton component on the same
 * GameObject, sets the whole-skeleton color, then sets each listed slot's color by name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Spine.Unity.Examples {
    public class SkeletonColorInitialize : MonoBehaviour {

        public Color skeletonColor = Color.white;

        [System.Serializable]
        public class SlotSettings {
            [SpineSlot(dataField: "")]
            public string slot = string.Empty;
            public Color color = Color.white;
        }
        public List<SlotSettings> slotSettings = new List<SlotSettings>();

        void Start () {
            ApplySettings();
        }

        void ApplySettings () {
            var skeletonComponent = GetComponent<ISkeletonComponent>();
            if (skeletonComponent == null) return;
            var skeleton = skeletonComponent.Skeleton;

            skeleton.SetColor(skeletonColor);
            foreach (var setting in slotSettings) {
                // Slot names with no match in the skeleton are skipped rather than failing.
                var slot = skeleton.FindSlot(setting.slot);
                if (slot != null)
                    slot.SetColor(setting.color);
            }
        }
    }
}

/*
 * After a one-second delay, spawns count Spine skeleton GameObjects from one data asset, one every
 * 0.125 seconds. Each is placed at a random spot near this object and, if the named animation
 * exists, loops it on track 0.
 */
using UnityEngine;
using System.Collections;
using Spine;

namespace Spine.Unity.Examples {
	public class SpawnFromSkeletonDataExample : MonoBehaviour {
		public SkeletonDataAsset skeletonDataAsset;
		[SpineAnimation(dataField: "skeletonDataAsset")]
		public string startingAnimation;
		[Range(0, 100)]
		public int count = 20;

		IEnumerator Start () {
			if (skeletonDataAsset == null) yield break;
			skeletonDataAsset.GetSkeletonData(false); // Preload

			yield return new WaitForSeconds(1f);

			var spineAnimation = skeletonDataAsset.GetSkeletonData(false).FindAnimation(startingAnimation); // Automatically loads the data if it wasn't already loaded.
			for (int i = 0; i < count; i++) {
				var sa = SkeletonAnimation.NewSkeletonAnimationGameObject(skeletonDataAsset);
				DoExtraStuff(sa, spineAnimation);
				sa.gameObject.name = i.ToString();

				yield return new WaitForSeconds(0.125f);

			}
		}

		void DoExtraStuff (SkeletonAnimation sa, Spine.Animation spineAnimation) {
			sa.transform.localPosition = Random.insideUnitCircle * 6f;
			// With worldPositionStays false, the random localPosition set above becomes the offset
			// from this transform, within 6 units.
			sa.transform.SetParent(transform, false);

			if (spineAnimation != null) {
				sa.Initialize(false);
				sa.AnimationState.SetAnimation(0, spineAnimation, true);
			}
		}

	}
}

/*
 * Loads the Spine scene and checks the tints on the hero's skeleton and slots. It also checks the
 * skeletons the spawner adds as children: their count, names, spread and starting animation over
 * set numbers of frames.
 */
using System.Linq;
using Spine.Unity;
using Spine.Unity.Examples;
using UnityEngine;
using Xunit;

public class SpineTests : Game
{
    static SkeletonAnimation[] Spawned()
    {
        return Engine.Find("Spawner").GetComponentsInChildren<SkeletonAnimation>();
    }

    [Fact]
    public void HeroIsTintedPastAnUnknownSlotAndSkeletonsSpawnPlaying()
    {
        Start();
        Run("load Spine");
        Frames(1);
        var hero = Get<SkeletonAnimation>("Hero").Skeleton;
        Assert.Equal((0.5f, 0.5f, 1f), (hero.R, hero.G, hero.B));
        var head = hero.FindSlot("head");
        Assert.Equal(Color.yellow, new Color(head.R, head.G, head.B));
        Assert.All(hero.Slots.Where(s => s != head), s => Assert.Equal((1f, 1f, 1f), (s.R, s.G, s.B)));
        // Spawning starts between frames 59 and 69 after loading. By frame 249 there are 20
        // children named 0 to 19, each within 6 units of the spawner and looping run.
        Frames(58);
        Assert.Empty(Spawned());
        Frames(10);
        Assert.Equal(new[] { "0", "1" }, Spawned().Select(s => s.name));
        Frames(180);
        var all = Spawned();
        Assert.Equal(Enumerable.Range(0, 20).Select(i => i.ToString()), all.Select(s => s.name));
        Assert.All(all, s =>
        {
            Assert.True(s.transform.localPosition.magnitude <= 6);
            Assert.Equal(("run", true), (s.AnimationState.tracks[0].Animation.Name, s.AnimationState.tracks[0].Loop));
        });
    }

    [Fact]
    public void UnknownAnimationLeavesSpawnedSkeletonsStill()
    {
        Start();
        Run("load Spine");
        // An unknown starting animation must leave every track list empty without logging an
        // error.
        Get<SpawnFromSkeletonDataExample>("Spawner").startingAnimation = "fly";
        Frames(120);
        Assert.NotEmpty(Spawned());
        Assert.All(Spawned(), s => Assert.Empty(s.AnimationState.tracks));
    }
}

/*
 * Checks the shop, the free gift and the out-of-currency popup at player level 3. Purchases pay
 * out only when Phone.AppStore.pays is set, and ad outcomes come from Advertisement. The free gift
 * and the out-of-gold ad share one 30-minute lock, shown as a countdown.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class StoreTests : Game
{
    static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }

    static string Counter(string name) { return Get<textControl>(name).txt.text; }

    static string Pack(string name) { return Get<packShopControl>(name).ValueText.text; }

    [Fact]
    public void StoreShowsLevelPacksAndGivesOnlyWhenPaid()
    {
        PlayerPrefs.SetInt("levelnv", 3);
        Start();
        Run("call Store Active");
        Frames(1);
        Assert.Equal("0.99$", Get<packShopControl>("GoldPack1").priceText.text);
        Assert.Equal(("2854", "17.1K"), (Pack("GoldPack1"), Pack("GoldPack2")));
        // The 17.1K shows large amounts shortened; an unpaid BuyThis adds no gold.
        Run("call GoldPack1 BuyThis");
        Assert.Equal(0, PlayerPrefs.GetFloat("gold"));
        Run("call Store OpenPanel 1");
        Frames(1);
        Assert.False(Shown("GoldTab"));
        Assert.Equal("469", Pack("GemPack1"));
        Phone.AppStore.pays = true;
        // Once paid, gem pack 1 adds its 469 gems, and later the stamina pack adds 100 to the
        // new-install 200.
        Run("call GemPack1 BuyThis");
        Assert.Equal("469", Counter("Gem"));
        Run("call Menu OpenShop 3");
        Frames(1);
        Assert.False(Shown("GemTab"));
        Assert.Equal("100", Pack("StaminaPack1"));
        Run("call StaminaPack1 BuyThis");
        Assert.Equal(300, PlayerPrefs.GetFloat("stamina"));
    }

    [Fact]
    public void FreeGiftGivesAQuarterAndLocksForHalfAnHour()
    {
        PlayerPrefs.SetInt("levelnv", 3);
        Start();
        var gift = Get<FreeGiftControl>("FreeGift");
        Assert.Equal("688<sprite=0>", gift.T.text);
        // Watching gives 688 gold, locks the gift for 30 minutes and schedules a local
        // notification for when the lock ends. The countdown drops one second every 60 frames, and
        // a second watch is refused.
        Run("call FreeGift WatchVideo");
        Assert.Equal("688", Counter("Gold"));
        Assert.Equal("00: 29: 59", gift.T.text);
        Assert.Contains("not interactable", Run("call FreeGift WatchVideo"));
        Assert.Equal(688, PlayerPrefs.GetFloat("gold"));
        Assert.InRange((Phone.LocalNotifications.scheduled[0].fireTime - DateTime.UtcNow).TotalMinutes, 29.9, 30);
        Frames(60);
        Assert.Equal("00: 29: 58", gift.T.text);
    }

    [Fact]
    public void FreeGiftLockedAtOpenCountsDownAndSkippedAdGivesNothing()
    {
        PlayerPrefs.SetInt("levelnv", 3);
        // A lock ending 2 s ahead shows 00: 00: 01 and disables the button until it ends. A
        // skipped ad then gives nothing and leaves the button usable.
        PlayerPrefs.SetString("timeRewarded", DateTime.UtcNow.AddSeconds(2).ToString());
        Start();
        var gift = Get<FreeGiftControl>("FreeGift");
        Assert.Equal("00: 00: 01", gift.T.text);
        Assert.False(gift.btShow.interactable);
        Frames(130);
        Assert.Equal("688<sprite=0>", gift.T.text);
        Advertisement.result = ShowResult.Skipped;
        Run("call FreeGift WatchVideo");
        Assert.Equal(0, PlayerPrefs.GetFloat("gold"));
        Assert.True(gift.btShow.interactable);
    }

    [Fact]
    public void OutOfGoldAdStartsTheSharedLockThatOutOfGemsShows()
    {
        PlayerPrefs.SetInt("levelnv", 3);
        Start();
        var o = Get<OutOffGoldControl>("OutOff");
        // Offer 1 is coins, 2 is gems and 3 is stamina. After the coin ad, the gem offer shows the
        // same countdown and is disabled, and BuyNow opens the gem tab, while the stamina offer
        // stays available.
        Run("call OutOff InitGameObj 1");
        Assert.Equal(("Free Coins", "688<sprite=0>", "4131<sprite=0>"), (o.tNameFree.text, o.tRemains.text, o.tValue.text));
        Run("call WatchBt WatchVideo");
        Assert.Equal("688", Counter("Gold"));
        Assert.False(Shown("OutOff"));
        Run("call OutOff InitGameObj 2");
        Assert.StartsWith("00: 29: 5", o.tRemains.text);
        Assert.False(o.btShow.interactable);
        Run("call OutOff BuyNow");
        Assert.True(Shown("GemTab"));
        Run("call OutOff InitGameObj 3");
        Assert.True(o.btShow.interactable);
    }

    [Fact]
    public void OutOfStaminaInAPausedStageGivesTenAndReplaysThenBuyNowOpensTheMenuStore()
    {
        // 5 stamina cannot pay for Replay. The ad's 10 lets the replay charge 10, back to 5, and
        // BuyNow from the stage loads the menu with the stamina tab open and openShop reset to 0.
        PlayerPrefs.SetFloat("stamina", 5);
        PlayerPrefs.SetString("TimeStamina", DateTime.UtcNow.ToString());
        Start("mapnormal1");
        Run("call Pause ActiveObject");
        Run("call Pause Replay");
        Assert.StartsWith("Out of Stamina", Get<OutOffGoldControl>("OutOff").tContent.text);
        Run("call WatchBt WatchVideo");
        Assert.Equal((5f, GameStatesControl.GameState.playing), (PlayerPrefs.GetFloat("stamina"), GameStatesControl.Instance.gameState));
        Run("call OutOff InitGameObj 3");
        Run("call OutOff BuyNow");
        Frames(3);
        Assert.True(Shown("StaminaTab"));
        Assert.Equal(0, MenuControl.openShop);
    }
}

/*
 * Covers the rewards outside plain fruit catching: offline earnings offered on resume or on a
 * fresh start, the bonus that appears at an exact fruit count, reward and interstitial videos, ad
 * and diamond boosters, and the shop. AwayFor makes a pause look as long as asked by backdating
 * the saved logout time while paused. ShowBonus brings the fruit count to its exact target, then
 * opens the bonus panel and waits out its count-up. Payouts are checked against gold, panel text
 * and the collect events written to the console.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests : SceneTest
{
    /// <summary>
    /// Uses the hierarchy state, so a child of a hidden panel counts as hidden.
    /// </summary>
    static bool Shown(string path) => Find<Transform>(path).gameObject.activeInHierarchy;

    static void AwayFor(double seconds)
    {
        Host.Pause(true);
        // The logout time is backdated between the pause and the resume, so the resume measures
        // the time away from it.
        user.setLoginOutTime(DateTime.Now.AddSeconds(-seconds));
        Host.Pause(false);
    }

    static void ShowBonus(int count = 100)
    {
        // Lands on the count exactly, since the bonus appears only at that number.
        user.collectFruitNum.Value = count - 1;
        CatchOne();
        Click("BonusButton");
        Host.Wait(2.1f);
    }

    [Fact]
    public void PauseSavesAndResumeOffersTheWholeTimeAway()
    {
        Click("Apple/Button");
        ShowBonus();
        Host.Pause(true);
        Assert.True(ES2.Exists("User.txt?tag=loginOutTime"));
        AwayFor(3605);
        Assert.False(Shown("Bonus"));
        // In integer steps, 3605 × 75 = 270375, divided by 60 gives 4506, and doubled with one
        // Apple upgrade gives 9012, shown as "$9.01K".
        Assert.Equal(3605 * 75 / 60 * 2, user.offlineBenefit);
        Assert.False(Shown("Offline/Collect"));
        Host.Wait(2.1f);
        Assert.Equal("$9.01K", Find<Text>("Offline/Benifit").text);
        float gold = user.gold.Value;
        Click("Offline/Collect");
        Assert.Equal(gold + 4506 * 2, user.gold.Value);
        Assert.False(Shown("Offline"));
        Assert.Contains("offline_collect&{\"coin\":9012,\"rv_ready\":true,\"multiple\":1}", console.ToString());
    }

    [Fact]
    public void BackSeventySecondsAfterTheLastSaveOffersEightySeven()
    {
        Host.Quit();
        // Seventy seconds gives 70 × 75 / 60 = 87 after integer division, and it is not raised
        // again a second later.
        ES2.Save(DateTime.Now.AddSeconds(-70), "User.txt?tag=loginOutTime");
        GameScene.Build();
        Assert.Equal(87, user.offlineBenefit);
        Host.Wait(1.1f);
        Assert.Equal(87, user.offlineBenefit);
        Assert.Equal("$87", Find<Text>("Offline/Benifit").text);
    }

    [Fact]
    public void DoubleCollectPaysTwiceThroughARewardVideo()
    {
        Click("Apple/Button");
        Click("Apple/Button");
        AwayFor(70);
        float gold = user.gold.Value;
        Click("Offline/Double");
        Assert.Contains("android: showRewardVideo offline", console.ToString());
        // The double pays the 783 once as collect and once more through the video, 1566 in all.
        Assert.Contains("offline_collect&{\"coin\":783,\"rv_ready\":true,\"multiple\":2}", console.ToString());
        Assert.Equal(gold + 783 + 783, user.gold.Value);
        Assert.False(Shown("Offline"));
    }

    [Fact]
    public void WithNoVideoReadyNothingIsPaidAndNotReadyIsSent()
    {
        AwayFor(70);
        AndroidActivity.adsReady = false;
        float gold = user.gold.Value;
        Click("Offline/Double");
        Assert.Equal(gold, user.gold.Value);
        // The panel stays open, so the user can still collect.
        Assert.True(Shown("Offline"));
        Assert.Contains("offline_collect&{\"coin\":0,\"rv_ready\":false,\"multiple\":2}", console.ToString());
        Click("Booster1/Button");
        Assert.Contains("android: showRewardVideo booster1", console.ToString());
        // With no video ready, the booster's multiplier stays at 1 and its button stays active.
        Assert.Equal(1, user.tempAdditional);
        Assert.True(Find<Button>("Booster1/Button").interactable);
    }

    [Fact]
    public void HundredFruitsShowTheBonusAndCollectPaysIt()
    {
        Click("Apple/Button");
        ShowBonus();
        Assert.False(Shown("BonusButton"));
        Assert.Equal("$200", Find<Text>("Bonus/Benifit").text);
        float gold = user.gold.Value;
        Click("Bonus/Collect");
        Assert.Equal(gold + 200, user.gold.Value);
        // Collecting resets the fruit count to 0.
        Assert.Equal(0, user.collectFruitNum.Value);
        Assert.False(Shown("Bonus"));
    }

    [Fact]
    public void BonusDoubleCollectPaysTwiceThroughARewardVideo()
    {
        // One fruitBenifit purchase moves the bonus count to 150.
        Click("fruitBenifit/Button");
        ShowBonus(150);
        Assert.Equal("$130", Find<Text>("Bonus/Benifit").text);
        float gold = user.gold.Value;
        Click("Bonus/Double");
        // The logged coin is 260 with multiple 2, and gold rises by twice that.
        Assert.Equal(gold + 260 + 260, user.gold.Value);
        Assert.Contains("bonus_collect&{\"coin\":260,\"rv_ready\":true,\"multiple\":2}", console.ToString());
    }

    [Fact]
    public void BonusNeedsExactlyItsCountWhichFruitBenifitRaisesAndItCloses()
    {
        Click("fruitBenifit/Button");
        // Only landing exactly on 150 shows the button: 99 + 1 and 151 + 1 do not.
        user.collectFruitNum.Value = 99;
        CatchOne();
        Assert.False(Shown("BonusButton"));
        user.collectFruitNum.Value = 151;
        CatchOne();
        Assert.False(Shown("BonusButton"));
        user.collectFruitNum.Value = 149;
        CatchOne();
        Assert.True(Shown("BonusButton"));
        Host.Wait(5);
        // About half full after 5 s, so the button lasts about 10 s.
        Assert.InRange(Find<Slider>("BonusButton").value, 0.4f, 0.6f);
        Host.Wait(5);
        Assert.False(Shown("BonusButton"));
        // The count is reset when the button closes, and only the catches made since then are
        // added.
        Assert.InRange(user.collectFruitNum.Value, 0, 13);
        // Its close still pending at a resume, or a click on it in the count-up, keeps the offline Collect.
        user.collectFruitNum.Value = 150;
        Host.Wait(9);
        AwayFor(70);
        Host.Wait(2.1f);
        Assert.True(Shown("Offline/Collect"));
        AwayFor(70);
        user.collectFruitNum.Value = 150;
        Click("BonusButton");
        Host.Wait(2.1f);
        Assert.True(Shown("Offline/Collect"));
    }

    [Fact]
    public void RcoinAtZeroPlaysAnInterstitialOrSaysNoneIsReady()
    {
        user.Rcoin = 2;
        ShowBonus();
        Click("Bonus/Collect");
        // Each collect takes one Rcoin; the interstitial plays only once it reaches 0.
        Assert.Equal(1, user.Rcoin);
        Assert.DoesNotContain("showInterVideo", console.ToString());
        AwayFor(70);
        Host.Wait(2.1f);
        Click("Offline/Collect");
        Assert.Equal(0, user.Rcoin);
        Assert.Contains("android: showInterVideo", console.ToString());
        AndroidActivity.adsReady = false;
        ShowBonus();
        Click("Bonus/Collect");
        // With no video ready at 0, Rcoin stays at 0 and the event logs coin 0.
        Assert.Equal(0, user.Rcoin);
        Assert.Contains("bonus_collect&{\"coin\":0,\"rv_ready\":false,\"multiple\":1}", console.ToString());
    }

    [Fact]
    public void AdBoosterMultipliesGoldUntilItsCountdownEnds()
    {
        Click("Booster1/Button");
        Click("Booster2/Button");
        Host.Frame();
        // The two ad boosters stack to 3, so one apple pays 3 gold.
        Assert.Equal(3, user.tempAdditional);
        Assert.False(Find<Button>("Booster2/Button").interactable);
        float gold = user.gold.Value;
        CatchOne();
        Assert.Equal(gold + 3, user.gold.Value);
        Host.Wait(30);
        // Half filled after 30 s, so Booster2 lasts about 60 s; Booster1 outlasts it and ends
        // within 301 s.
        Assert.InRange(Find<Image>("Booster2/Image").fillAmount, 0.45f, 0.55f);
        Host.Wait(31);
        Assert.Equal(2, user.tempAdditional);
        Assert.True(Find<Button>("Booster2/Button").interactable);
        Host.Wait(240);
        Assert.Equal(1, user.tempAdditional);
        Assert.True(Find<Button>("Booster1/Button").interactable);
    }

    [Fact]
    public void DiamondBoostersRaiseTheLastingMultiplierOrPayGold()
    {
        Assert.EndsWith("is off", GameScene.Click("Booster3/Button"));
        Click("Shop2/Button");
        Click("Booster3/Button");
        Assert.Equal(2, user.alwayAdditional);
        Assert.Equal(10, user.diamond.Value);
        float gold = user.gold.Value;
        Click("Booster6/Button");
        // 100 × 75 = 7500, divided by 60 gives 125, times 75 gives 9375 gold, for 5 diamonds.
        Assert.Equal(gold + 100 * 75 / 60 * 75, user.gold.Value);
        Assert.Equal(5, user.diamond.Value);
        Assert.False(Find<Button>("Booster7/Button").interactable);
        gold = user.gold.Value;
        CatchOne();
        // The lasting multiplier of 2 doubles a one-gold apple.
        Assert.Equal(gold + 2, user.gold.Value);
    }

    [Fact]
    public void ShopRemovesAdsOrAddsDiamonds()
    {
        Click("Shop1/Button");
        Assert.True(user.removedADS.Value);
        Assert.False(Find<Button>("Shop1/Button").interactable);
        Click("Shop4/Button");
        // The diamond count shows in the top bar as soon as it changes.
        Assert.Equal(280, user.diamond.Value);
        Assert.Equal("280", Find<Text>("UI/Diamond").text);
    }
}

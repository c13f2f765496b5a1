/*
 * Plays the running game scene to check fruit spawning and collection, laser firing by tap and by
 * timer, laser unlocks and upgrades, and level-up. Each test advances the scene frame by frame or
 * by game seconds, acts through clicks and taps, then reads the user's values, UI texts and active
 * objects by path. Laser shots and sounds are counted in the captured console output. Frames turns
 * any growing counter into the frame indices at which it grew, so timing checks can compare frame
 * gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FieldTests : SceneTest
{
    /// <summary>
    /// Only components on objects active in the hierarchy are found, so a fruit that is removed or
    /// hidden drops out.
    /// </summary>
    static Item[] Fruits() => UnityEngine.Object.FindObjectsOfType<Item>();

    // A laser fires in Update, before the frame's physics moves the fruit.
    static SplashEffectCtrl SplashAt(Vector3 hit) => UnityEngine.Object.FindObjectsOfType<SplashEffectCtrl>()
        .Single(s => s.transform.localPosition.x == hit.x && s.transform.localPosition.y == hit.y);

    // The frames at which the next count things happened, within two game minutes.
    static List<int> Frames(Func<int> counter, int count)
    {
        var frames = new List<int>();
        // 3600 frames make the two minutes at the default 30 frames a second; if the count is not
        // reached, the list comes back shorter than asked.
        for (int frame = 0; frames.Count < count && frame < 3600; frame++)
        {
            int before = counter();
            Host.Frame();
            // The index counts from this call, so the difference between two entries is a gap in
            // frames.
            if (counter() > before) frames.Add(frame);
        }
        return frames;
    }

    static IEnumerable<string> Popups() => Host.objects.Where(g => g.activeSelf).Select(g => g.GetComponent<TextMesh>()?.text);

    /// <summary>
    /// Counts every laser sound since the test began; callers only compare one count with a later
    /// one.
    /// </summary>
    int Shots() => Regex.Matches(console.ToString(), "sound: laser").Count;

    // The frames between the unit's second and third shots.
    int Interval()
    {
        // The first shot comes at an arbitrary point in the unit's cycle, so only the gap from the
        // second to the third is one full interval: 90 frames at 30 fps is the 3 s shown in the
        // panel.
        var shots = Frames(Shots, 3);
        return shots[2] - shots[1];
    }

    [Fact]
    public void ApplesFallAndTheCollectorPaysEachWithItsPopup()
    {
        Host.Wait(10);
        int caught = user.collectFruitNum.Value;
        // Gold starts at 100 and each apple pays 1 gold and 1 exp, so 10 catches give 110 gold and
        // 10 exp.
        Assert.InRange(caught, 8, 12);
        Assert.Equal(100 + caught, user.gold.Value);
        Assert.Equal(caught, user.exp.Value);
        Assert.All(Fruits(), f => Assert.Equal(ItemType.Apple, f.type));
        Assert.Contains("<Color=#FED700FF>1</Color>", Popups());
    }

    [Fact]
    public void BoughtFruitTypesFallFasterWithFruitBenifit()
    {
        Click("Shop2/Button");
        Click("Booster6/Button");
        Click("Orange/Button");
        Click("Watermelon/Button");
        for (int i = 0; i < 5; i++) Click("fruitBenifit/Button");
        Assert.Equal(90, user.fruitBenifit);
        // 60/90 s apart: ten gaps take 200 frames, against 240 at the start.
        var old = Fruits();
        // The set keeps every fruit ever seen, so caught or removed fruits still count and its
        // size works as a spawn counter.
        var fruits = new HashSet<Item>(old);
        var spawns = Frames(() => { fruits.UnionWith(Fruits()); return fruits.Count; }, 13);
        // Counting from the third spawn skips the spawns already in progress when the purchases
        // were made; the second bound allows a frame of rounding.
        Assert.InRange(spawns[12] - spawns[2], 200, 201);
        // Fruits present before the purchases are excluded, and the sort follows the enum's
        // declaration order.
        Assert.Equal(new[] { ItemType.Orange, ItemType.Watermelon }, fruits.Except(old).Select(f => f.type).Distinct().OrderBy(t => t));
    }

    [Fact]
    public void AFruitThrownPastASideWallIsRemovedTenSecondsAfterIt()
    {
        var fruit = Fruits()[0].gameObject;
        // Thirty units a second sideways carries the fruit past a side wall within the first
        // frames.
        fruit.GetComponent<Rigidbody2D>().velocity = new Vector2(30, 0);
        Host.Wait(10);
        Assert.Contains(fruit, Host.objects);
        Host.Wait(0.5f);
        Assert.DoesNotContain(fruit, Host.objects);
    }

    [Fact]
    public void TapFiresTheUnitAndSplashesTheFruitOnItsLine()
    {
        // The fruit must be within 0.3 of x = 0 when tapped, so that it lies on the vertical
        // unit's line.
        WaitUntil(() => Fruits().Any(f => Math.Abs(f.transform.position.x) < 0.3f));
        var hit = Fruits().First(f => Math.Abs(f.transform.position.x) < 0.3f).transform.localPosition;
        int shots = Shots();
        Host.Tap();
        // One tap gives exactly one laser sound.
        Assert.Equal(shots + 1, Shots());
        Assert.True(Find<Transform>("LaserUnit/Laser").gameObject.activeSelf);
        Assert.Contains("sound: normal", console.ToString());
        Assert.DoesNotContain("setVibrator", console.ToString());
        var splash = SplashAt(hit);
        Assert.Equal(0, splash.transform.rotation.eulerAngles.z);
        Assert.Equal(0.1f, splash.GetComponent<SpriteRenderer>().color.g);
        // The laser object stays shown for less than 0.3 s after a shot.
        Host.Wait(0.3f);
        Assert.False(Find<Transform>("LaserUnit/Laser").gameObject.activeSelf);
    }

    [Fact]
    public void HorizontalLaserTurnsItsSplashAndABigFruitVibrates()
    {
        // 120 exp is the level-1 threshold, so the LevelUp button becomes active.
        user.addExp(120);
        Click("LevelUp");
        var big = Host.objects.Single(g => g.name == "Big").transform;
        // The band from y = 1 to y = 3 is where the horizontal laser's splash is expected to fall
        // on the big fruit.
        WaitUntil(() => Math.Abs(big.position.y - 2) < 1);
        Find<LaserUnit>("LaserHorizonUnit").emit();
        Assert.Equal(90, SplashAt(big.localPosition).transform.rotation.eulerAngles.z);
        Assert.Contains("sound: big", console.ToString());
        Assert.Contains("android: setVibrator", console.ToString());
    }

    [Fact]
    public void UnitFiresOnItsOwnAndALaserUpgradeShortensItsInterval()
    {
        Assert.Equal(90, Interval());
        Assert.Equal("3.00secs", Find<Text>("laser/Data").text);
        float gold = user.gold.Value;
        // The upgrade costs 30 gold; the new interval of 2.85 s is 85.5 frames, so a gap of 85 or
        // 86 frames is accepted.
        Click("laser/Button");
        Assert.Equal(gold - 30, user.gold.Value);
        Assert.Equal("2.85secs", Find<Text>("laser/Data").text);
        Assert.Equal("37", Find<Text>("laser/Button/Text").text);
        Assert.InRange(Interval(), 85, 86);
    }

    [Fact]
    public void SecondLaserIsLockedUntilItsLevel()
    {
        Assert.True(Find<Transform>("laserHorizon/lock").gameObject.activeSelf);
        Assert.Equal("Lvl.2", Find<Text>("laserHorizon/title").text);
        // GameScene.Click answers with a message instead of clicking when the target is hidden
        // under the lock.
        Assert.EndsWith("not shown", GameScene.Click("laserHorizon/Button"));
        Assert.False(Find<Transform>("LaserHorizonUnit/Left").gameObject.activeSelf);
        user.addExp(120);
        Click("LevelUp");
        Assert.False(Find<Transform>("laserHorizon/lock").gameObject.activeSelf);
        Assert.Equal("4.00secs", Find<Text>("laserHorizon/Data").text);
        Assert.True(Find<Transform>("LaserHorizonUnit/Left").gameObject.activeSelf);
        CatchOne();
        Assert.False(Find<Button>("laserHorizon/Button").interactable);
    }

    [Fact]
    public void ExpFillsTheBarAndLevelUpDropsABigFruit()
    {
        // 119 exp leaves the button off; the single catch adds the last point, and the slider
        // reaches full.
        user.addExp(119);
        Assert.False(Find<Button>("LevelUp").interactable);
        CatchOne();
        Assert.True(Find<Slider>("MySlider").value >= 1);
        Click("LevelUp");
        Assert.Equal(2, user.curLevel.Value);
        Assert.Equal("Level     2", Find<Text>("UI/Level").text);
        Assert.False(Find<Button>("LevelUp").interactable);
        Assert.Contains("Level Up!", Popups());
        Assert.Equal(0, user.exp.Value);
        Assert.Equal(2.5f, Host.objects.Single(g => g.name == "Big").transform.localScale.x);
        WaitUntil(() => Host.objects.All(g => g.name != "Big"));
        Assert.Contains("<Color=#FED700FF>2</Color>", Popups());
        // The level-up popup is gone after 3 s, and releasing Space brings it back.
        Host.Wait(3);
        Assert.DoesNotContain("Level Up!", Popups());
        Host.KeyUp(KeyCode.Space);
        Assert.Contains("Level Up!", Popups());
    }
}

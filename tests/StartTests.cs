/*
 * Checks starting and saving: a first start fills the config tables and makes a player with 100
 * gold at level 1, autosave writes User.txt between 29.5 and 30.5 game seconds, a quit followed by
 * Start restores what was bought, and a save stripped of some tags gets them back with defaults.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void FirstStartLoadsEveryRowAndMakesANewPlayer()
    {
        var data = GM.instance.dataApi.slicerData;
        // Row counts of the fruit, laser, addition and shop tables, in that order.
        Assert.Equal(new[] { 6, 2, 8, 4 }, new[] { data._FruitConfig.Count, data._LaserConfig.Count, data._AddtionConfig.Count, data._ShopConfig.Count });
        Assert.Equal("75", data._FruitConfig[5].initialValue);
        Assert.Equal("40", data._ShopConfig[3].extraValue);
        Assert.Equal(100, user.gold.Value);
        Assert.Equal(1, user.curLevel.Value);
        Assert.Equal("$100", Find<Text>("UI/Gold").text);
    }
}

public class SaveTests : SceneTest
{
    [Fact]
    public void AutosavesEveryThirtySeconds()
    {
        // The logout time is set an hour back so the final check proves the autosave rewrote it.
        user.setLoginOutTime(System.DateTime.Now.AddHours(-1));
        Host.Wait(29.5f);
        Assert.False(ES2.Exists("User.txt"));
        Host.Wait(1);
        Assert.True(ES2.Exists("User.txt"));
        Assert.InRange((System.DateTime.Now - user.loginOutTime).TotalSeconds, 0, 5);
    }

    [Fact]
    public void QuitSavesAndTheNextStartLoadsIt()
    {
        Click("Apple/Button");
        Click("Shop2/Button");
        Click("Booster3/Button");
        Click("TapTip");
        Assert.False(Find<Transform>("TapTip").gameObject.activeSelf);
        float gold = user.gold.Value;
        // Start reuses the same save folder, so it loads what Quit just wrote.
        Host.Quit();
        Start();
        Assert.Equal(gold, user.gold.Value);
        Assert.Equal(1, user.getItemBuyCount(ItemType.Apple).Value);
        Assert.Equal(2, user.minFruitBenifit);
        Assert.Equal(10, user.diamond.Value);
        Assert.Equal(2, user.alwayAdditional);
        Assert.False(Find<Transform>("TapTip").gameObject.activeSelf);
    }

    [Fact]
    public void TagsMissingFromAnOlderSaveAreWrittenWithDefaults()
    {
        Host.Quit();
        string file = System.IO.Path.Combine(Application.persistentDataPath, "User.txt");
        var tags = new[] { "alwayAdditional", "diamond", "removedADS", "tapYellowLaser" };
        // Drops each line whose first tab-separated field is one of the tags, as in an older save.
        System.IO.File.WriteAllLines(file, System.IO.File.ReadAllLines(file).Where(l => !tags.Contains(l.Split('\t')[0])));
        Start();
        Assert.All(tags, tag => Assert.True(ES2.Exists("User.txt?tag=" + tag)));
        Assert.Equal(1, ES2.Load<int>("User.txt?tag=alwayAdditional"));
        Assert.False(ES2.Load<bool>("User.txt?tag=tapYellowLaser"));
        Assert.True(Find<Transform>("TapTip").gameObject.activeSelf);
    }
}

using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void FirstStartLoadsEveryRowAndMakesANewPlayer()
    {
        var data = GM.instance.dataApi.slicerData;
        Assert.Equal(new[] { 6, 2, 8, 4 }, new[] { data._FruitConfig.Count, data._LaserConfig.Count, data._AddtionConfig.Count, data._ShopConfig.Count });
        Assert.Equal("75", data._FruitConfig[5].initialValue);
        Assert.Equal("40", data._ShopConfig[3].extraValue);
        Assert.Equal(100, user.gold.Value);
        Assert.Equal(1, user.curLevel.Value);
        Assert.Equal("$100", Find<Text>("UI/Gold").text);
    }
}

/*
 * Checks single game rules against a freshly started scene: number formatting, weighted picking,
 * the multiplier floor, the splash call reaching the captured console, and how screen shape and
 * the ratio flag set layout anchors and the canvas match.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : SceneTest
{
    [Fact]
    public void NumberTextsUseKMBTWholeOrWithTwoDecimals()
    {
        // Below 1000 only the whole part shows, so 999.5 prints 999, and 1000 itself still gets no
        // suffix.
        Assert.Equal("999", utils.NumberToString(999.5f));
        Assert.Equal("1000", utils.NumberToString(1000));
        Assert.Equal("2K", utils.NumberToString(2000));
        Assert.Equal("2.50K", utils.NumberToString(2500));
        Assert.Equal("1.50M", utils.NumberToString(1.5e6f));
        Assert.Equal("3B", utils.NumberToString(3e9f));
        Assert.Equal("4T", utils.NumberToString(4e12f));
        // The dollar form gives two decimals where no suffix applies, as the 1000 case shows.
        Assert.Equal("$1.50K", utils.ConverNumberString(1500));
        Assert.Equal("$1000.00", utils.ConverNumberString(1000));
    }

    [Fact]
    public void ChoosePicksByWeightAndFallsBackToTheFirst()
    {
        Assert.Equal(2, utils.Choose(new float[] { 0, 0, 5 }));
        // With every weight zero, no index can be reached by weight, so index 0 is returned.
        Assert.Equal(0, utils.Choose(new float[] { 0, 0, 0 }));
    }

    [Fact]
    public void MultiplierIsFlooredAtOne()
    {
        user.tempAdditional = 0;
        user.alwayAdditional = -2;
        Assert.Equal(1, user.GetAdditional());
        // GetAdditional also writes the floor back into the field.
        Assert.Equal(1, user.alwayAdditional);
    }

    [Fact]
    public void HideSplashGoesToTheActivity()
    {
        MyTools.instance.hideSplash();
        Assert.Contains("android: HideSplash", console.ToString());
    }

    [Fact]
    public void ScreenShapeAndSizeSetTheLayout()
    {
        Host.Frame();
        Assert.Equal(0, Object.FindObjectsOfType<CanvasScaler>()[0].matchWidthOrHeight);
        Assert.Equal(57, Find<Text>("UI/Gold").fontSize);
        Assert.Equal(new Vector2(1, 1), Find<RectTransform>("UI/Gold").anchorMax);
        var section = Find<UICanvasScale>("Content/Shop");
        Assert.Equal(new Vector2(1, 1), section.GetComponent<RectTransform>().anchorMax);
        section.screenRatioScale = true;
        Host.Frame();
        Assert.Equal(0.5625f - 0.140625f, section.GetComponent<RectTransform>().anchorMax.y, 4);
        // Width is static engine state, so the finally restores 1080 for later tests, and Start
        // rebuilds the scene so it reads the new width.
        Screen.width = 1200;
        try
        {
            Start();
            Host.Frame();
            Assert.Equal(1, Object.FindObjectsOfType<CanvasScaler>()[0].matchWidthOrHeight);
        }
        finally { Screen.width = 1080; }
    }
}

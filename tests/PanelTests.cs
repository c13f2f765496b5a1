/*
 * Checks the upgrade panel: a fruit upgrade takes gold, raises its benefit and its price, and logs
 * an upgrade event. A button the user cannot afford is dimmed and buys nothing, even when its
 * handler is called directly. The tabs scroll the panel to their section and light only their own
 * title.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : SceneTest
{
    [Fact]
    public void FruitUpgradeTakesGoldAndRaisesBenefitAndPrice()
    {
        Assert.Equal("1", Find<Text>("Apple/Data").text);
        Assert.Equal("20", Find<Text>("Apple/Button/Text").text);
        Click("Apple/Button");
        Assert.Equal(80, user.gold.Value);
        Assert.Equal(1, user.getItemBuyCount(ItemType.Apple).Value);
        Assert.Equal("2", Find<Text>("Apple/Data").text);
        Assert.Equal("23", Find<Text>("Apple/Button/Text").text);
        // The event carries the fruit type and its new level.
        Assert.Contains("upgrade&{\"upgrade_type\":\"Apple\",\"level\":1}", console.ToString());
    }

    [Fact]
    public void WithoutEnoughGoldTheButtonIsOffAndBuysNothing()
    {
        var button = Find<Button>("Watermelon/Button");
        Assert.False(button.interactable);
        // A grey arrow at half alpha marks a button the user cannot afford.
        Assert.Equal(new Color(200 / 255f, 200 / 255f, 200 / 255f, 128 / 255f), Find<Image>("Watermelon/Button/arrow").color);
        Assert.EndsWith("is off", GameScene.Click("Watermelon/Button"));
        // Calling the handler directly bypasses the button's interactable state, yet it still pays
        // nothing, so the gold check is made in the handler as well.
        button.onClick.Invoke();
        Assert.Equal(100, user.gold.Value);
        Assert.Equal(0, user.getItemBuyCount(ItemType.Watermelon).Value);
        Click("Orange/Button");
        Assert.False(Find<Button>("Orange/Button").interactable);
        Assert.False(Find<Button>("fruitBenifit/Button").interactable);
    }

    [Fact]
    public void TabsScrollToTheirSectionAndLightTheirTitle()
    {
        var scroll = Find<ScrollRect>("UI/Scroll");
        var titles = new[] { "Fruits", "Lasers", "Boosters", "Shop" }.Select(s => Find<Image>(s + "Title")).ToArray();
        Host.Wait(1.2f);
        // Positions are compared to three decimals; Fruits, Lasers and Shop land 0.04 past their
        // section start at 0, 1/3 and 1, while Boosters lands at 2/3, which is also where the
        // panel rests at the start.
        Assert.Equal(2 / 3f, scroll.normalizedPosition.x, 3);
        Click("ShopTab");
        Host.Wait(1.1f);
        Assert.Equal(1.04f, scroll.normalizedPosition.x, 3);
        Assert.Equal(new[] { false, false, false, true }, titles.Select(t => t.enabled));
        Click("LasersTab");
        Host.Wait(1.1f);
        Assert.Equal(1 / 3f + 0.04f, scroll.normalizedPosition.x, 3);
        Assert.Equal(new[] { false, true, false, false }, titles.Select(t => t.enabled));
        Click("FruitsTab");
        // A second click on the same tab lands at the same position.
        Click("FruitsTab");
        Host.Wait(1.1f);
        Assert.Equal(0.04f, scroll.normalizedPosition.x, 3);
        Click("BoostersTab");
        Host.Wait(1.1f);
        Assert.Equal(2 / 3f, scroll.normalizedPosition.x, 3);
        Assert.Equal(new[] { false, false, true, false }, titles.Select(t => t.enabled));
    }
}

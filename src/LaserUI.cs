/*
 * Drives the upgrade panel for one laser ItemType. Start finds the child widgets and subscribes to
 * the user's buy count, gold and level. The shown interval, price, button state and lock overlay
 * then refresh whenever those values change. Clicking the button buys one level if gold covers the
 * current price, and the buy count subscription then redraws the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LaserUI : MonoBehaviour {

    public ItemType type;
    private Transform data;
    private Transform buyBtn;
    private Transform locks;
    private Transform title;
    private Transform title1;

    public Sprite disableSprite;
    public Sprite enableSprite;

	// Use this for initialization
	void Start () {
        data = transform.Find("Data");
        buyBtn = transform.Find("Button");
        locks = transform.Find("lock");
        title = transform.Find("title");
        title1 = transform.Find("title (1)");

        GM.instance.dataManager.getCurUser().getItemBuyCount(type).Subscribe(x =>
        {
            // On each buy count change the panel is redrawn and the new count is reported through
            // MyTools as an upgrade event.
            updateData();

            MyTools.instance.upgradeOperation(type.ToString(),x);
        });

        GM.instance.dataManager.getCurUser().gold.Subscribe(x =>
        {
            // Config index is the type minus 7: type value 7 reads row 0, and 8 reads row 1.
            LaserConfig config = GM.instance.dataApi.slicerData._LaserConfig[(int)type - 6 - 1];
            float gold = GM.instance.dataManager.getCurUser().getItemCal(type,float.Parse(config.initialPrice), float.Parse(config.priceCoefficient));
            buyBtn.GetComponentInChildren<Text>().text = utils.NumberToString(gold);

            bool isUnlocked = GM.instance.dataManager.getCurUser().curLevel.Value >= int.Parse(GM.instance.dataApi.slicerData._LaserConfig[(int)type - 6 - 1].unlockLevel);
            // While the panel is locked, initLock owns the button's disabled look, so
            // affordability is not applied.
            if (isUnlocked == false)
                return;
            // The button is enabled only when gold covers the price, e.g. 150 gold against a price
            // of 120.
            if (x >= gold)
            {
                buyBtn.GetComponent<Button>().interactable = true;
                buyBtn.GetComponent<Image>().sprite = enableSprite;
                buyBtn.Find("arrow").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                buyBtn.GetComponent<Button>().interactable = false;
                buyBtn.GetComponent<Image>().sprite = disableSprite;
                // A grey tint at about half opacity marks an unaffordable upgrade.
                buyBtn.Find("arrow").GetComponent<Image>().color = new Color(200 / 255.0f, 200 / 255.0f, 200 / 255.0f, 128/255.0f);
            }
        });

        // Level changes can cross the unlock threshold, so the lock state is evaluated again.
        GM.instance.dataManager.getCurUser().curLevel.Subscribe(x =>
        {
            initLock();
        });
        updateData();

        buyBtn.GetComponent<Button>().onClick.AddListener(onClick);
    }

    /// <summary>
    /// Shows either the lock overlay with the required level, or the data and buy button. The
    /// choice compares the current level to the row's unlockLevel.
    /// </summary>
    private void initLock()
    {
        bool isUnlocked = GM.instance.dataManager.getCurUser().curLevel.Value >= int.Parse(GM.instance.dataApi.slicerData._LaserConfig[(int)type - 6 - 1].unlockLevel);
        if (isUnlocked)
        {
            locks.gameObject.SetActive(false);

            buyBtn.gameObject.SetActive(true);
            data.gameObject.SetActive(true);
            // Unlocking resets the button to enabled, and the next gold change applies the
            // affordability check again.
            buyBtn.GetComponent<Button>().interactable = true;
            buyBtn.GetComponent<Image>().sprite = enableSprite;
            buyBtn.Find("arrow").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            title.GetComponent<Text>().text = "Laser Speed";
            title1.GetComponent<Text>().text = "Between auto-fires";
        }
        else
        {
            locks.gameObject.SetActive(true);

            data.gameObject.SetActive(false);
            buyBtn.gameObject.SetActive(false);
            buyBtn.GetComponent<Button>().interactable = false;
            buyBtn.GetComponent<Image>().sprite = disableSprite;
            buyBtn.Find("arrow").GetComponent<Image>().color = new Color(200 / 255.0f, 200 / 255.0f, 200 / 255.0f, 128 / 255.0f);
            title.GetComponent<Text>().text = "Lvl." +GM.instance.dataApi.slicerData._LaserConfig[(int)type - 6 - 1].unlockLevel;
            title1.GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Checks gold against the current price again and does nothing if it falls short. Otherwise it
    /// raises the buy count, which redraws the panel, and then deducts the price.
    /// </summary>
    private void onClick()
    {
        LaserConfig config = GM.instance.dataApi.slicerData._LaserConfig[(int)type -6 - 1];
        float gold = GM.instance.dataManager.getCurUser().getItemCal(type,float.Parse(config.initialPrice), float.Parse(config.priceCoefficient));
        if (GM.instance.dataManager.getCurUser().gold.Value < gold)
            return;
        GM.instance.dataManager.getCurUser().addItemBuyCount(type);
        GM.instance.dataManager.getCurUser().addGold(gold * -1, false);
    }

    /// <summary>
    /// Shows the interval and the price that getItemCal gives for the current buy count, with the
    /// interval to two decimals, then refreshes the lock state.
    /// </summary>
    private void updateData()
    {
        LaserConfig config = GM.instance.dataApi.slicerData._LaserConfig[(int)type - 6 - 1];
        float time = GM.instance.dataManager.getCurUser().getItemCal(type,float.Parse(config.initialInterval), float.Parse(config.intervalCoefficient));
        data.GetComponent<Text>().text = time.ToString("f2") + "secs";

        float gold = GM.instance.dataManager.getCurUser().getItemCal(type,float.Parse(config.initialPrice), float.Parse(config.priceCoefficient));
        buyBtn.GetComponentInChildren<Text>().text = utils.NumberToString(gold);

        initLock();
    }
}

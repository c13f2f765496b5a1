/*
 * Drives one shop row for the fruit chosen by type, showing its current benefit and next price and
 * letting the player buy it with gold. The config row is picked by the type's integer value, and
 * its text fields are parsed as floats on every use. Start finds the "Data" and "Button" children,
 * then subscribes to the user's buy count and gold. Count changes refresh the benefit and price
 * text, while gold changes recompute the price and enable or grey out the button. The click
 * handler raises the count, then takes the gold.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;

public class FruitUI : MonoBehaviour {
	public ItemType type;
	Transform data;
	Transform buyBtn;
	public Sprite disableSprite;
	public Sprite enableSprite;
	void Start () {
		// Both children must be found before subscribing, since the handlers write to them.
		data = transform.Find ("Data");
		buyBtn = transform.Find ("Button");

		GM.instance.dataManager.getCurUser ().getItemBuyCount (type).Subscribe (x => {
			
			GM.instance.dataManager.getCurUser ().refreshMinFruitBenift();
			updateData();
			MyTools.instance.upgradeOperation(type.ToString(), x);
		});
		GM.instance.dataManager.getCurUser ().gold.Subscribe (x => {
			FruitConfig fc = GM.instance.dataApi.slicerData._FruitConfig[(int)type];
			float price = GM.instance.dataManager.getCurUser().getItemBuyPrice(type, float.Parse(fc.initialPrice), float.Parse(fc.priceCoefficient));
			buyBtn.GetComponentInChildren<Text>().text = utils.NumberToString(price);
			// Example: with 100 gold and a price of 120 the button is disabled; at 120 gold it
			// becomes clickable.
			buyBtn.GetComponent<Button>().interactable = x >= price;
			if(x >= price){
				buyBtn.GetComponent<Image>().sprite = enableSprite;
				buyBtn.Find("arrow").GetComponent<Image>().color = new Color(1,1,1,1);
			}else{
				buyBtn.GetComponent<Image>().sprite = disableSprite;
				// About 78% grey at roughly half opacity, dimming the arrow while the price is out
				// of reach.
				buyBtn.Find("arrow").GetComponent<Image>().color = new Color(200/255f,200/255f,200/255f,128/255f);
			}
		});
		updateData ();
		buyBtn.GetComponent<Button> ().onClick.AddListener (onClick);
	}

	void onClick(){
		FruitConfig fc = GM.instance.dataApi.slicerData._FruitConfig[(int)type];
		float price = GM.instance.dataManager.getCurUser().getItemBuyPrice(type, float.Parse(fc.initialPrice), float.Parse(fc.priceCoefficient));
		// The button's interactable state may be stale, so the gold check is repeated here.
		if(GM.instance.dataManager.getCurUser().gold.Value < price){
			return;
		}

		// The count rises before gold is taken, so the gold handler weighs the new price; the price
		// paid was worked out above.
		GM.instance.dataManager.getCurUser ().addItemBuyCount (type);
		GM.instance.dataManager.getCurUser().addGold (-price, false);
	}

	void updateData(){
		// The price is shown in short form via NumberToString, while the benefit uses plain
		// ToString.
		FruitConfig fc = GM.instance.dataApi.slicerData._FruitConfig[(int)type];

		float benifit = GM.instance.dataManager.getCurUser().getItemBenifit(type, float.Parse(fc.initialValue), float.Parse(fc.valueGrowth));
		data.GetComponent<Text>().text = benifit.ToString();

		float price = GM.instance.dataManager.getCurUser().getItemBuyPrice(type, float.Parse(fc.initialPrice), float.Parse(fc.priceCoefficient));
		buyBtn.GetComponentInChildren<Text>().text = utils.NumberToString(price);
	}
}

/*
 * Handles one shop button: shopID 1 removes ads and then disables itself, while any other ID adds
 * its configured diamonds. Config rows are read at shopID - 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class ShopUI : MonoBehaviour {

    public int shopID;
    private Transform buyBtn;

    public Sprite disableSprite;
    public Sprite enableSprite;

    // Use this for initialization
    void Start () {
        buyBtn = transform.Find("Button");
        buyBtn.GetComponent<Button>().onClick.AddListener(OnClick);

        if (shopID == 1)
        {
            // The button is enabled only while ads are still on, and its sprite mirrors that
            // state.
            GM.instance.dataManager.getCurUser().removedADS.Subscribe(x =>
            {
                buyBtn.GetComponent<Button>().interactable = !x;
                if (x)
                {
                    buyBtn.GetComponent<Image>().sprite = disableSprite;
                }
                else
                {
                    buyBtn.GetComponent<Image>().sprite = enableSprite;
                }
            });    
        }
        
    }

    private void OnClick()
    {
        float value = float.Parse(GM.instance.dataApi.slicerData._ShopConfig[shopID - 1].consumptionValue);
        // The grant happens straight away on click.
        PayOver();
    }

    private void PayOver()
    {
        if (shopID == 1)
        {
            GM.instance.dataManager.getCurUser().removedADS.Value = true;
        }
        else
        {
            int num = int.Parse(GM.instance.dataApi.slicerData._ShopConfig[shopID - 1].numericalValue);
            int extra = int.Parse(GM.instance.dataApi.slicerData._ShopConfig[shopID - 1].extraValue);
            // Grants numericalValue plus extraValue, e.g. 100 and 20 give 120 diamonds.
            GM.instance.dataManager.getCurUser().diamond.Value += num + extra;
        }
    }
}

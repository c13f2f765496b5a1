/*
 * Runs one booster button picked by BoosterID, using row BoosterID-1 of _AddtionConfig. IDs 1 and
 * 2 request a rewarded video, after which WatchAdOver sets a temporary multiplier that
 * StartBooster counts down once a second. IDs 3 to 5 spend diamonds on the permanent multiplier
 * and IDs 6 to 8 spend them on a lump of gold. For IDs 3 to 8 the button follows whether the
 * user's diamonds cover the cost.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;



public class BoosterUI : MonoBehaviour
{
	public int BoosterID ;//1号和2号按钮为广告激活
	public Sprite disableSprite , enableSprite;
	Transform boosterBtn;
	Image boosterEffect ;
	int lastTime; int boosterLastTime;

	void Start ()
	{
		boosterBtn = transform.Find("Button");
		boosterBtn.GetComponent<Button> ().onClick.AddListener(OnClick);
		//绑定变化UI
		GM.instance.dataManager.getCurUser ().diamond.Subscribe (x => {
			// This runs when the subscription is made and again on each diamond change, including
			// spends in OnClick, so a cost of 50 with 40 diamonds greys the button. Ad buttons are
			// left to WatchAdOver and StartBooster.
			if(BoosterID >2)
			{
				int cost = int.Parse (GM.instance.dataApi.slicerData._AddtionConfig[BoosterID - 1].consumptionValue);
				if(x >= cost)
				{
					boosterBtn.GetComponent<Button> ().interactable = true;
					boosterBtn.GetComponent<Image> ().sprite = enableSprite;
				}
				else
				{
					boosterBtn.GetComponent<Button> ().interactable = false;
					boosterBtn.GetComponent<Image> ().sprite = disableSprite;
				}
			}
		});
		//广告按钮特殊处理
		if (BoosterID == 1 || BoosterID == 2) {
			// Only IDs 1 and 2 get boosterEffect, which StartBooster writes, so WatchAdOver needs
			// an instance with one of those IDs.
			boosterEffect = transform.Find ("Image").GetComponent<Image> ();
		} 
	}

	void OnClick ()
	{
		switch (BoosterID) {
		//广告显示
		case 1:
			MyTools.instance.showRewardVideo ("booster"+BoosterID);
			break;
		case 2:
			MyTools.instance.showRewardVideo ("booster"+BoosterID);
			break;
		//点击增加
		case 3:
			// No diamond check happens here; a click relies on the subscription having already
			// disabled the button. numericalValue adds up across buys: from 1, two buys of 2 give
			// 5.
			int adds1 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].numericalValue);
			GM.instance.dataManager.getCurUser ().alwayAdditional += adds1;
			int cost1 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].consumptionValue);
			GM.instance.dataManager.getCurUser ().diamond.Value -= cost1;
			break;
		//点击增加
		case 4:
			int adds2 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].numericalValue);
			GM.instance.dataManager.getCurUser ().alwayAdditional += adds2;
			int cost2 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].consumptionValue);
			GM.instance.dataManager.getCurUser ().diamond.Value -= cost2;
			break;
		case 5:
			int adds3 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].numericalValue);
			GM.instance.dataManager.getCurUser ().alwayAdditional += adds3;
			int cost3 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].consumptionValue);
			GM.instance.dataManager.getCurUser ().diamond.Value -= cost3;
			break;
		//离线收益
		case 6:
			// Diamonds are spent first, then the gold is worked out in integers from left to
			// right. numericalValue 3 squares to 9; with fruitBenifit 80, 9*80/60 = 12 and 12*80 =
			// 960 gold, credited without multipliers.
			int lastDiamond1 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].consumptionValue);
			GM.instance.dataManager.getCurUser ().diamond.Value -= lastDiamond1;
			int offest1 = int.Parse (GM.instance.dataApi.slicerData._AddtionConfig[BoosterID - 1].numericalValue);
			int lastminutes1 = offest1 * offest1;
			int offlineBenefit1 = lastminutes1 * (int)GM.instance.dataManager.getCurUser ().fruitBenifit /60 *  (int)GM.instance.dataManager.getCurUser ().fruitBenifit;
			Debug.LogError("获取离线收益:"+offlineBenefit1);
			GM.instance.dataManager.getCurUser ().addGold (offlineBenefit1);
			break;
		//离线收益
		case 7:
			int lastDiamond2 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].consumptionValue);
			GM.instance.dataManager.getCurUser ().diamond.Value -= lastDiamond2;
			int offest2 = int.Parse (GM.instance.dataApi.slicerData._AddtionConfig[BoosterID - 1].numericalValue);
			int lastminutes2 = offest2 * offest2;
			int offlineBenefit2 = lastminutes2 * (int)GM.instance.dataManager.getCurUser ().fruitBenifit /60 *  (int)GM.instance.dataManager.getCurUser ().fruitBenifit;
			Debug.LogError("获取离线收益:"+offlineBenefit2);
			GM.instance.dataManager.getCurUser ().addGold (offlineBenefit2);
			break;
		//离线收益
		case 8:
			int lastDiamond3 = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].consumptionValue);
			GM.instance.dataManager.getCurUser ().diamond.Value -= lastDiamond3;
			int offest3 = int.Parse (GM.instance.dataApi.slicerData._AddtionConfig[BoosterID - 1].numericalValue);
			int lastminutes3 = offest3 * offest3;
			int offlineBenefit3 = lastminutes3 * (int)GM.instance.dataManager.getCurUser ().fruitBenifit /60 *  (int)GM.instance.dataManager.getCurUser ().fruitBenifit;
			Debug.LogError("获取离线收益:"+offlineBenefit3);
			GM.instance.dataManager.getCurUser ().addGold (offlineBenefit3);
			break;
		}
	}

	public void WatchAdOver()
	{
		MyTools.instance.active_booster ("booster");
		// This assigns rather than adds, so a second ad booster replaces the first one's
		// multiplier while both run.
		GM.instance.dataManager.getCurUser ().tempAdditional = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].numericalValue);
		// For ad boosters, consumptionValue is the duration in minutes. Resetting the counter
		// restarts the countdown on each finished ad.
		lastTime = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[BoosterID-1].consumptionValue);
		boosterLastTime = 0;
		InvokeRepeating ("StartBooster", 0, 1);
		boosterBtn.GetComponent<Button> ().interactable = false;
		boosterBtn.GetComponent<Image> ().sprite = disableSprite;
	}

	void StartBooster()
	{
		boosterLastTime ++;
		// A lastTime of 2 gives 120 one-second ticks, and after tick 30 the fill is 90/120 = 0.75.
		// The float divisor keeps the result from truncating to 0.
		boosterEffect.fillAmount = (lastTime*60 - boosterLastTime) / (lastTime*60f);
		if (boosterLastTime >= lastTime*60) {
			// Clamping makes this instance fail the still-running test below. Instances never
			// started have both counters at 0, so they fail it too.
			boosterLastTime = lastTime*60;
			CancelInvoke ("StartBooster");
			// Drops the ad multiplier back to that of the other ad booster while it still counts down,
			// else to 1; the permanent one is unaffected.
			GM.instance.dataManager.getCurUser ().tempAdditional = 1;
			foreach (BoosterUI other in FindObjectsOfType<BoosterUI> ())
			{
				if (other.boosterLastTime < other.lastTime*60)
				{
					GM.instance.dataManager.getCurUser ().tempAdditional = int.Parse(GM.instance.dataApi.slicerData._AddtionConfig[other.BoosterID-1].numericalValue);
				}
			}
			boosterBtn.GetComponent<Button> ().interactable = true;
			boosterBtn.GetComponent<Image> ().sprite = enableSprite;
		}
	}
}

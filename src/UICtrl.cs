/*
 * Drives the main HUD. It binds the labels, the experience slider and the level-up button to the
 * current user's reactive values. It also scrolls a scroll view to one of four sections and runs
 * the offline-earnings and fruit-bonus popups. User state is read and written through
 * GM.instance.dataManager.getCurUser(), and ad and payout outcomes are reported through
 * MyTools.instance. Each popup shows a panel, counts its amount up with ScrollNum, and reveals its
 * Collect button later through Invoke. One of the collect handlers then pays the gold and hides
 * the panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using PathologicalGames;
using UnityEngine.Events;
using UniRx;
public class UICtrl : MonoBehaviour
{
	/// <summary>
	/// Static handle to the latest instance, assigned in Awake.
	/// </summary>
	public static UICtrl _instance = null;
	public Text goldText;
	public Text levelText;
    public Text diamondText;

	public Slider MySlider;
	public Button MyButton;
	public Image sliderProgress;

	public GameObject offlineUi;
	public GameObject bonusUi;
	public GameObject  bonusButton;

    public Transform btnTapTip;

	/// <summary>
	/// Rest position of the gold label, used so each gold shake snaps back to the same place even
	/// if a new change interrupts a running tween.
	/// </summary>
	private Vector3 initGoldTextPos = Vector3.zero;

	//ScrollView
	public ScrollRect scrollRect;
    public RectTransform viewPointTransform;
	public RectTransform contentTransform;
	
	public RectTransform fruitCentre;
	public RectTransform laserCentre;
	public RectTransform boosterCenter;
    public RectTransform shopCenter;

    public Image[] titles;
	
	//升级Level增加幅度
	public float levelPerParam = 2;



    void Awake()
	{
		_instance = this;
		// Captured here, before Start subscribes to gold, so the first shake already has its rest
		// position.
		initGoldTextPos = goldText.GetComponent<RectTransform>().anchoredPosition3D;



        btnTapTip.GetComponent<Button>().onClick.AddListener(OnClickTapTip);
        // The tap tip stays visible until the user has tapped it once, which sets tapYellowLaser.
        if (GM.instance.dataManager.getCurUser().tapYellowLaser)
        {
            btnTapTip.gameObject.SetActive(false);
        }
        else
        {
            btnTapTip.gameObject.SetActive(true);
        }
    }

    void OnApplicationPause(bool pause)
	{
		// Runs when the app resumes: it scrolls to the booster section, recounts offline earnings
		// into the popup and closes any open bonus UI or button.
		if (pause == false) {
			//第一次回到
			//计算离线数据
			onClickBoostUIButton ();
			ShowOfflineUIAndCloseBonus();
		} 
	}

    void OnClickTapTip()
    {
        GM.instance.dataManager.getCurUser().tapYellowLaser = true;
        btnTapTip.gameObject.SetActive(false);
    }

    public void onClickFruitUIButton()
    {
        CenterOnItem(fruitCentre, 0.04f);
        selectTitle(0);
    }
	
	public void onClickLazerUIButton()
	{
		CenterOnItem (laserCentre,0.04f);
        selectTitle(1);

    }
	
	public void onClickBoostUIButton()
	{
		CenterOnItem (boosterCenter ,0);
        selectTitle(2);
	}

	public void onClickShopUIButton()
	{
        CenterOnItem(shopCenter, 0.04f);
        selectTitle(3);
    }

    /// <summary>
    /// Enables only the title image at index and disables the other three.
    /// </summary>
    void selectTitle(int index)
    {
        // Assumes titles holds at least four images: fruits, lasers, boosters and the shop.
        for (int i=0;i<4;i++)
        {
            titles[i].enabled = (i == index);
        }
    }

	/// <summary>
	/// Scrolls so that the target's centre moves toward the viewport's centre, then shifts x by
	/// offsetX.
	/// </summary>
	public void CenterOnItem(RectTransform target,float offsetX)
	{
		var viewLocalPos = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(),GetWidgetWorldPoint(target));
		var viewCenterLocalPos = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(),GetWidgetWorldPoint(viewPointTransform));
		var offset = viewCenterLocalPos -  viewLocalPos;
		offset.z=0;
		// The local offset is turned into a normalized delta by dividing by the scrollable range,
		// which is content size minus viewport size. For example, content width 2000, viewport 500
		// and offset 300 give 300 / 1500 = 0.2.
		var position =  new Vector2 (offset.x / (contentTransform.rect.width  - viewPointTransform.rect.width),
			offset.y / (contentTransform.rect.height - viewPointTransform.rect.height));
		position = scrollRect.normalizedPosition-position;
        // offsetX is added after clamping, so the target x can go slightly past 1, as with 0.98 +
        // 0.04 = 1.02. The tween then runs over 1 second.
        position.x = Mathf.Clamp01(position.x)+ offsetX;
        position.y=Mathf.Clamp01(position.y);
		scrollRect.DONormalizedPos (position,1);
	}
	
	/// <summary>
	/// Returns the world position of the rect's centre rather than its pivot. For a pivot x of 0
	/// and a width of 200, the offset is +100 on x.
	/// </summary>
	private Vector3 GetWidgetWorldPoint(RectTransform target)
	{
		//pivot position + item size has to be included

		var pivotOffset = new Vector3((0.5f - target.pivot.x) * target.rect.size.x,
			(0.5f - target.pivot.y) * target.rect.size.y,
			0f);
		var localPosition = target.localPosition + pivotOffset;
		return target.parent.TransformPoint(localPosition);
	}
	
	private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
	{
		return target.InverseTransformPoint (worldPoint);
	}

	// Use this for initialization
	IEnumerator Start()
	{
		GM.instance.dataManager.getCurUser ().curLevel.Subscribe (x => {
			levelText.text = "Level     " +x.ToString ();
		});

        // The bonus button appears only when the count equals the threshold exactly, which is 100
        // + 50 per fruitBenifit purchase (two purchases give 200).
        GM.instance.dataManager.getCurUser().collectFruitNum.Subscribe(x => {
            if (x == (100+50* GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value ))
            {
                ShowBonusButton();
            }
        });
		

		GM.instance.dataManager.getCurUser ().gold.Subscribe (x => {
			int val=(int)x;
			goldText.text = "$"+val.ToString ();
			// Kills the running shake and resets the position first, so rapid gold changes always
			// shake 10 units left from the same rest point and then return.
			goldText.GetComponent<RectTransform>().DOKill(false);
			goldText.GetComponent<RectTransform>().anchoredPosition3D = initGoldTextPos;
			goldText.GetComponent<RectTransform>().DOAnchorPosX(initGoldTextPos.x-10f,0.1f).OnComplete(delegate() {
				goldText.GetComponent<RectTransform>().anchoredPosition3D = initGoldTextPos;
			});
		});

        GM.instance.dataManager.getCurUser().diamond.Subscribe(x => {
            diamondText.text = x.ToString();
        });
								
		GM.instance.dataManager.getCurUser ().exp.Subscribe (x => {
			// Experience is shown as a ratio to the current level's requirement, so the bar is
			// full at a ratio of 1 or more.
			int v = GM.instance.dataManager.getCurUser ().curLevel.Value;
			float maxValue = GM.instance.dataManager.getCurUser ().getLevelExp (v);

			MySlider.value = x / maxValue;


			// The level-up button is only ever enabled here, once the ratio reaches 1.
			// OnclickLevelUp disables it again.
			if (MyButton.interactable == false && (x / maxValue) >= 1) {
				MyButton.interactable = true;
				
			} 
			if ((x / maxValue) >= 1) {
				sliderProgress.color = new Color (106f/255f , 212f/255f , 130f/255f ,1f);
			} else {
				sliderProgress.color = new Color (239f/255f , 189f/255f , 14f/255f , 1f);
			}
			
		});
		MyButton.onClick.AddListener (OnclickLevelUp);





        // Centres on the booster section after a 0.1-second wait.
        yield return new WaitForSeconds (0.1f);
        onClickBoostUIButton();


    }

    private void ShowOfflineUIAndCloseBonus()
    {
        // The recount must run before offlineBenefit is read, so the popup shows the fresh value.
        GM.instance.dataManager.getCurUser().RecountOffline();
        showOfflineUI(GM.instance.dataManager.getCurUser().offlineBenefit);
        bonusUi.SetActive(false);
        bonusButton.SetActive(false);
    }

	/// <summary>
	/// Levels up: it disables the button, plays the floating text, shows an interstitial only when
	/// Rcoin is 0 and one is ready, and then resets experience and advances the level.
	/// </summary>
	void OnclickLevelUp()
	{
		//点击之后把隐藏
		MyButton.interactable = false;
		//播放飘动文字
		SpawnText ();
		//提示播放视频重置级别

		if (GM.instance.dataManager.getCurUser ().Rcoin == 0 && MyTools.instance.isInterVideoReady ()) {
		
			MyTools.instance.showInterVideo(string.Empty);
		}


		// Experience is zeroed before addCurLevel. The experience subscription therefore fires
		// while the old level is current, with a ratio of 0 either way.
		GM.instance.dataManager.getCurUser ().exp.Value = 0;
		GM.instance.dataManager.getCurUser ().addCurLevel ();
		GM.instance.dataManager.getCurUser ().itemManager.SpawnBig ();
	}

	void showOfflineUI(int benifit)
	{
		// A benefit of 0 hides the panel and skips the count-up.
		offlineUi.SetActive (benifit == 0 ? false : true);
		offlineUi.transform.Find ("Collect").gameObject.SetActive (false);
		if (benifit != 0) {
			Transform benifitText = offlineUi.transform.Find ("Benifit");
			ScrollNum number = benifitText.GetComponent<ScrollNum> ();
			number.init (0, benifit, 10);
			number.Scroll ();
			// The Collect button is revealed change_speed * 0.2 seconds later, while the number is
			// still scrolling.
			Invoke ("activeOfflineCollect", number.change_speed*0.2f);
		}
	}

	void activeOfflineCollect()
	{
		offlineUi.transform.Find ("Collect").gameObject.SetActive (true);
	}
	public void onOfflineClickCollectButton()
	{
		// Rcoin counts down one per collect and is held at 0. At 0, an interstitial is shown, or
		// the failure is reported through offlineData with mode 1.
		GM.instance.dataManager.getCurUser ().Rcoin--;
		if (GM.instance.dataManager.getCurUser ().Rcoin <= 0) {
			GM.instance.dataManager.getCurUser ().Rcoin = 0;
		}
		if (GM.instance.dataManager.getCurUser ().Rcoin == 0)
		{

			if (MyTools.instance.isInterVideoReady ()) {
				MyTools.instance.showInterVideo (string.Empty);
			} else {
				MyTools.instance.offlineData(0, false, 1);
				
			}
		}

		// Payout is ceil(offlineBenefit * level / levelPerParam) times the floored apple
		// multiplier. For example, 31 * 5 / 2 = 77.5 rounds up to 78, and a multiplier of 2.4
		// floors to 2, giving 156.
		int offlineBenifit = Mathf.CeilToInt (GM.instance.dataManager.getCurUser ().offlineBenefit * GM.instance.dataManager.getCurUser ().curLevel.Value / levelPerParam);

		FruitConfig appleFruit = GM.instance.dataApi.slicerData._FruitConfig[0]; // apple
		int multiplier = Mathf.FloorToInt(GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple,float.Parse(appleFruit.initialValue),float.Parse(appleFruit.valueGrowth)));

		offlineBenifit *= multiplier; // 14/07 add multiplier for apple fruit


		GM.instance.dataManager.getCurUser ().addGold (offlineBenifit , false);
		offlineUi.SetActive (false);

		MyTools.instance.offlineData(offlineBenifit, true, 1);

	}

	public void onOfflineClickDoubleCollectButton()   //2倍of;ine收集
	{
		bool isVideoReady = MyTools.instance.isRewardVideoReady ();
		// With a reward video ready, the doubled payout is credited at once. Without one, the
		// failure is reported with mode 2 and nothing is paid.
		if (isVideoReady) {
			MyTools.instance.active_rewardvideo ("doubleOfflineClick");
			MyTools.instance.showRewardVideo ("offline");
		} else {
			MyTools.instance.offlineData(0, false, 2);
			return;
		}

		// The same formula as the single collect, with offlineBenefit doubled before the level
		// division.
		int offlineBenifit = Mathf.CeilToInt (GM.instance.dataManager.getCurUser ().offlineBenefit*2 * GM.instance.dataManager.getCurUser ().curLevel.Value/levelPerParam);


		FruitConfig appleFruit = GM.instance.dataApi.slicerData._FruitConfig[0]; // apple
		int multiplier = Mathf.FloorToInt(GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple,float.Parse(appleFruit.initialValue),float.Parse(appleFruit.valueGrowth)));

		offlineBenifit *= multiplier; // 14/07 add multiplier for apple fruit



		GM.instance.dataManager.getCurUser ().addGold (offlineBenifit , false);
		offlineUi.SetActive (false);
		


	}

	/// <summary>
	/// Like the click variants, this payout applies the apple multiplier.
	/// </summary>
	public void onOfflineDoubleCollect()
	{
		int offlineBenifit = Mathf.CeilToInt (GM.instance.dataManager.getCurUser ().offlineBenefit*2 * GM.instance.dataManager.getCurUser ().curLevel.Value/levelPerParam);
		FruitConfig appleFruit = GM.instance.dataApi.slicerData._FruitConfig[0]; // apple
		offlineBenifit *= Mathf.FloorToInt(GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple,float.Parse(appleFruit.initialValue),float.Parse(appleFruit.valueGrowth)));
		MyTools.instance.offlineData(offlineBenifit, true, 2);
		GM.instance.dataManager.getCurUser ().addGold (offlineBenifit , false);
		offlineUi.SetActive (false);

	}
	//booster
	public void onActiveBooster(string boosterid)
	{
		// Only the last character of boosterid is parsed as the ID, so "booster2" gives 2. Every
		// child BoosterUI with that ID is notified.
		int id = int.Parse(boosterid.Substring(boosterid.Length-1, 1));
		BoosterUI[] boosterUIs =  this.gameObject.GetComponentsInChildren<BoosterUI> (); // boosterID 1 , 2 激活那个booster按钮
		foreach (BoosterUI boosterUI in boosterUIs)
		{
			if (boosterUI.BoosterID == id)
			{
				boosterUI.WatchAdOver ();

			}

		}
	}

	void ShowBonusButton()
	{
		bonusButton.SetActive (true);
		// ProgressNum counts from 1 to 0. The button closes itself after change_speed * 0.1
		// seconds unless it is closed earlier.
		ProgressNum progress = bonusButton.GetComponent<ProgressNum> ();
		progress.init (1f,0,100);
		progress.Scroll ();
		Invoke ("CloseBonusButton", progress.change_speed*0.1f);
	}

	void CloseBonusButton()
	{
		bonusButton.SetActive (false);
		// Resetting the fruit count restarts the climb toward the next bonus threshold.
		GM.instance.dataManager.getCurUser ().collectFruitNum.Value = 0;
		// Cancels only the auto-close, so a collect-button reveal still pending stays.
		CancelInvoke ("CloseBonusButton");
	}

	public void showBonusUI()
	{

		FruitConfig appleFruit = GM.instance.dataApi.slicerData._FruitConfig[0]; // apple
		float multiplier = GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple,float.Parse(appleFruit.initialValue),float.Parse(appleFruit.valueGrowth));
		// Base bonus is 100 + 30 per fruitBenifit purchase, times the apple multiplier cast toward
		// zero. For example, two purchases and a multiplier of 1.8 give 160 * 1 = 160.
		int bonusGold = (100+30*GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value) * (int)multiplier;
		// Level factor is ceil(level / levelPerParam). Level 5 with 2 gives ceil(2.5) = 3, so 160
		// becomes 480.
		bonusGold *= Mathf.CeilToInt (GM.instance.dataManager.getCurUser ().curLevel.Value / levelPerParam);
		bonusButton.SetActive (false);
		CancelInvoke ("CloseBonusButton");
		// Opening the popup hides the bonus button and cancels its auto-close. A bonus of 0 shows
		// nothing.
		bonusUi.SetActive (bonusGold == 0 ? false : true);
		bonusUi.transform.Find ("Collect").gameObject.SetActive (false);
		if (bonusGold != 0) {
			Transform benifitText = bonusUi.transform.Find ("Benifit");
			ScrollNum number = benifitText.GetComponent<ScrollNum> ();
			number.init (0, bonusGold, 5);

			number.Scroll ();
			// Collect is revealed change_speed * 0.4 seconds after the count-up starts.
			Invoke ("activeBonusCollect", number.change_speed*0.4f);
		}
	}

	void activeBonusCollect()
	{
		bonusUi.transform.Find ("Collect").gameObject.SetActive (true);
	}
	public void onBonusClickCollectButton()
	{
		GM.instance.dataManager.getCurUser ().Rcoin--;
		if (GM.instance.dataManager.getCurUser ().Rcoin <= 0) {
			GM.instance.dataManager.getCurUser ().Rcoin = 0;
		}


		if (GM.instance.dataManager.getCurUser ().Rcoin == 0) {
			if (MyTools.instance.isInterVideoReady ())
			{
				MyTools.instance.showInterVideo (string.Empty);
				MyTools.instance.active_interstitial ("singleBonusClick");

			} else {
				MyTools.instance.bonusCollect(0, false, 1);
				
			}
		}





		FruitConfig appleFruit = GM.instance.dataApi.slicerData._FruitConfig[0]; // apple
		float multiplier = GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple,float.Parse(appleFruit.initialValue),float.Parse(appleFruit.valueGrowth));
		// Recomputed with the same formula as showBonusUI, so the paid amount matches the
		// displayed one only while both formulas stay alike.
		int bonusGold = (100+30*GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value) * (int)multiplier;
		bonusGold *= Mathf.CeilToInt (GM.instance.dataManager.getCurUser ().curLevel.Value / levelPerParam);
		GM.instance.dataManager.getCurUser ().addGold (bonusGold , false);

		MyTools.instance.bonusCollect (bonusGold , true , 1);
		bonusUi.SetActive (false);
		// Clears the fruit count so the next bonus has to be earned from zero.
		GM.instance.dataManager.getCurUser ().collectFruitNum.Value = 0;
	}

	public void onBonusClickDoubleCollectButton()
	{
		bool isVideoReady = MyTools.instance.isRewardVideoReady ();
		if (isVideoReady)
		{
			MyTools.instance.showRewardVideo ("bonus");
			MyTools.instance.active_rewardvideo ("doubleBonusClick");
		}
		else
		{
			MyTools.instance.bonusCollect (0,false,2);
			return;
		}


		FruitConfig appleFruit = GM.instance.dataApi.slicerData._FruitConfig[0]; // apple
		float multiplier = GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple,float.Parse(appleFruit.initialValue),float.Parse(appleFruit.valueGrowth));
		int bonusGold = (100+30*GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value) * (int)multiplier;
		bonusGold *= Mathf.CeilToInt (GM.instance.dataManager.getCurUser ().curLevel.Value / levelPerParam);
		// Pays double the bonus only when a reward video was ready. Otherwise the method returned
		// above with a mode-2 failure report.
		GM.instance.dataManager.getCurUser ().addGold (bonusGold*2 , false);
		bonusUi.SetActive (false);
		GM.instance.dataManager.getCurUser ().collectFruitNum.Value = 0;
	}


	public void onBonusDoubleCollect()
	{
		FruitConfig appleFruit = GM.instance.dataApi.slicerData._FruitConfig[0]; // apple
		float multiplier = GM.instance.dataManager.getCurUser().getItemBenifit(ItemType.Apple,float.Parse(appleFruit.initialValue),float.Parse(appleFruit.valueGrowth));
		int bonusGold = (100+30*GM.instance.dataManager.getCurUser().getItemBuyCount(ItemType.fruitBenifit).Value) * (int)multiplier;
		bonusGold *= Mathf.CeilToInt (GM.instance.dataManager.getCurUser ().curLevel.Value / levelPerParam);
		GM.instance.dataManager.getCurUser ().addGold (bonusGold*2 , false);
		// The doubled amount is credited and reported with mode 2, and the fruit counter is then
		// cleared.
		MyTools.instance.bonusCollect (bonusGold * 2 , true , 2);
		bonusUi.SetActive (false);
		GM.instance.dataManager.getCurUser ().collectFruitNum.Value = 0;
	}
	void Update()
	{
		// The Space key also plays the level-up text.
		if (Input.GetKeyUp (KeyCode.Space))
		{
			SpawnText ();
		}
	}

	//播放飘动文字
	void SpawnText()
	{
		Transform prefab = GM.instance.dataManager.getCurUser ().itemManager.fontEffectPrefab;


		// The text effect is taken from the shared pool named by GlobalConst.poolName, not
		// instantiated.
		SpawnPool spawnEffect = PoolManager.Pools[GlobalConst.poolName];
		Transform effect = spawnEffect.Spawn (prefab);
		effect.localPosition = new Vector3 (0, 3, -1);
		effect.GetComponent<TextMesh> ().text = "Level Up!";
		float scale = 0.09387673f;
		float showTime = 0.3f;
		effect.DOScale (scale * 0.2f, 0.1f);
		effect.DOScale (scale, showTime);
		// Returns the effect to the pool 2.3 seconds after spawning (showTime + 2).
		spawnEffect.Despawn (effect, showTime + 2);

	}
}

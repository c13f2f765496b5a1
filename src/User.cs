/*
 * Holds one player's progress as UniRx reactive properties and plain fields, stored through ES2
 * with one tag per value in a single file. init creates the properties and calls load, which reads
 * the saved tags or, when there is no file, seeds defaults through initData. init then derives
 * fruitBenifit from the fruitBenifit upgrade count and the offline gold from the time since
 * loginOutTime. save writes every value back and restamps loginOutTime. Gold credited with
 * needAddition is scaled by tempAdditional times alwayAdditional.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

public class User
{
    public ReactiveProperty<float> gold;
    public ReactiveProperty<float> exp;
    public ReactiveProperty<int> curLevel;
    public ReactiveProperty<int> collectFruitNum;
    public ReactiveProperty<int> diamond;
    public ReactiveProperty<bool> removedADS;
	public Dictionary<ItemType, ReactiveProperty<int>> itemUpgradeDic = new Dictionary<ItemType, ReactiveProperty<int>>();

    public ItemManager itemManager;
    public DateTime loginOutTime;
	public int offlineBenefit;
	public int bonusBenefit;
	public float fruitBenifit,minFruitBenifit = 1;
	public int alwayAdditional;
	public int tempAdditional = 1;
	public bool tapYellowLaser ;
	public int Rcoin = 3;

    string fileName = "User.txt";
    float levelupParam = 120;
	public float levelPerParam = 2;

    public void init()
    {
        gold = new ReactiveProperty<float>();
        exp = new ReactiveProperty<float>();
        curLevel = new ReactiveProperty<int>();
        collectFruitNum = new ReactiveProperty<int>();
		// This is set before load, so a save that has no alwayAdditional tag gets 1 written for
		// it.
		alwayAdditional = 1;
        diamond = new ReactiveProperty<int>();
        removedADS = new ReactiveProperty<bool>();
        load();
		// The value is 75 plus 3 per purchase, so four purchases give 87. The subscription also
		// fires with the current value and keeps the field current. It goes through GM.instance,
		// so GM must be set up before init runs.
		fruitBenifit = 75+3*getItemBuyCount (ItemType.fruitBenifit).Value;
		GM.instance.dataManager.getCurUser ().getItemBuyCount (ItemType.fruitBenifit).Subscribe (x => {
			fruitBenifit = 75+3*x;
		});
		// Counts from the loginOutTime written at the last save. Integer math truncates at each
		// step: 30 seconds away with fruitBenifit 87 gives 30*87/60 = 43.
		TimeSpan ts = DateTime.Now-loginOutTime;
		offlineBenefit =  (int)ts.TotalSeconds * (int)fruitBenifit /60 * (int)minFruitBenifit;
    }

    public void initData()
    {
		// Both this method and load Add all 18 keys, so init can run only once per User, because
		// Dictionary.Add throws on a repeated key.
		for (int i = 0; i < 18; i++) {
			itemUpgradeDic.Add ((ItemType)i, new ReactiveProperty<int> ());
			itemUpgradeDic [(ItemType)i].Value = 0;
		}
        curLevel.Value = 1;
        // Stamping the time now makes a new player's first offline benefit close to zero.
        loginOutTime = System.DateTime.Now;
		minFruitBenifit=1;
        gold.Value = 100;//初始化金额
		tapYellowLaser = false;
    }

    public void load()
    {
        if (ES2.Exists(fileName))
        {
            gold.Value = ES2.Load<float>(fileName + "?tag=gold");
            exp.Value = ES2.Load<float>(fileName + "?tag=exp");
            curLevel.Value = ES2.Load<int>(fileName + "?tag=level");
            loginOutTime = ES2.Load<System.DateTime>(fileName + "?tag=loginOutTime");
            Debug.Log("loginOutTime:" + loginOutTime);
			for (int i = 0; i < 18; i++) {
				itemUpgradeDic.Add ((ItemType)i, new ReactiveProperty<int> ());
				string valueType = ((ItemType)i).ToString ();
				itemUpgradeDic[(ItemType)i].Value = ES2.Load<int>(fileName + "?tag=item" + valueType);
				//刷新最低水果收益
				if (i < 5) {
					initFruitMaxBenifit ((ItemType)i);
				}
			}
			//额外收益倍数
			if (ES2.Exists (fileName + "?tag=alwayAdditional")) {
				alwayAdditional = ES2.Load<int>(fileName + "?tag=alwayAdditional");
			} else {
				ES2.Save<int>(alwayAdditional, fileName + "?tag=alwayAdditional");
			}
            if(ES2.Exists(fileName + "?tag=diamond"))
            {
                diamond.Value = ES2.Load<int>(fileName + "?tag=diamond");
            }
            else
            {
                ES2.Save<int>(diamond.Value, fileName + "?tag=diamond");
            }
            if(ES2.Exists(fileName + "?tag=removedADS"))
            {
                removedADS.Value = ES2.Load<bool>(fileName + "?tag=removedADS");
            }
            else
            {
                ES2.Save<bool>(removedADS.Value, fileName + "?tag=removedADS");
            }
			//飞机点击获取黄色激光开关
			if(ES2.Exists(fileName + "?tag=tapYellowLaser"))
			{
				tapYellowLaser = ES2.Load<bool>(fileName + "?tag=tapYellowLaser");
			}
			else
			{
				ES2.Save<bool>(tapYellowLaser, fileName + "?tag=tapYellowLaser");
			}
        }
        else
        {
            initData();
        }
    }

	public void refreshMinFruitBenift()
	{
		// Only indexes 0 to 4 do anything. minFruitBenifit is never lowered here, so it can only
		// rise.
		for (int i = 0; i < 18; i++) {
			if (i < 5) {
				initFruitMaxBenifit ((ItemType)i);
			}
		}
	}

	public void RecountOffline()
	{
		TimeSpan ts = DateTime.Now-loginOutTime;
		offlineBenefit = (int)ts.TotalSeconds * (int)fruitBenifit /60 *  (int)minFruitBenifit;
	}

    public void save()
    {
        ES2.Save<float>(gold.Value, fileName + "?tag=gold");
        ES2.Save<float>(exp.Value, fileName + "?tag=exp");
        ES2.Save<int>(curLevel.Value, fileName + "?tag=level");
        // loginOutTime is restamped on every save, including the periodic ones, so offline time
        // counts from the last save rather than from quitting.
        loginOutTime = System.DateTime.Now;
        ES2.Save<System.DateTime>(loginOutTime, fileName + "?tag=loginOutTime");
		foreach (KeyValuePair<ItemType, ReactiveProperty<int>> kvp in itemUpgradeDic) {
			string valueType = kvp.Key.ToString ();
			ES2.Save<int> (kvp.Value.Value, fileName + "?tag=item" + valueType);
		}
		ES2.Save<int>(alwayAdditional, fileName + "?tag=alwayAdditional");
        ES2.Save<int>(diamond.Value, fileName + "?tag=diamond");
        ES2.Save<bool>(removedADS.Value, fileName + "?tag=removedADS");
		ES2.Save<bool>(tapYellowLaser, fileName + "?tag=tapYellowLaser");
    }

	public void addGold(float gold , bool needAddition = false)
    {
		if (!needAddition) {
			this.gold.Value += gold;
		} else {
			// For example, 10 gold with tempAdditional 2 and alwayAdditional 3 adds 60.
			this.gold.Value = this.gold.Value + gold * GetAdditional ();
		}
    }
    public void addExp(float exp)
    {
        this.exp.Value += exp;
    }

    public float getLevelExp(int level)
    {
        // This is 120 times 1.023 for each level above 1: level 1 needs 120 and level 2 about
        // 122.8.
        return levelupParam * Mathf.Pow(1.023f, level-1);
    }

    public void addCurLevel()
    {
        curLevel.Value++;
    }

	public float getItemBenifit(ItemType type, float initialValue ,float valueGrowth)
    {
		return initialValue + itemUpgradeDic [type].Value * valueGrowth;
    }
    public float getItemBuyPrice(ItemType type, float initialPrice ,float priceCoefficient)
    {
		// For example, initial price 100, coefficient 1.15 and two upgrades give 132.25.
		return  initialPrice * (float)System.Math.Pow(priceCoefficient, itemUpgradeDic[type].Value);
    }
    public float getItemCal(ItemType type, float initial, float priceCoefficient)
    {
		return  initial * (float)System.Math.Pow(priceCoefficient , itemUpgradeDic[type].Value );
    }

    public void addItemBuyCount(ItemType type)
    {
		itemUpgradeDic[type].Value++;
    }
    public ReactiveProperty<int> getItemBuyCount(ItemType type){
		return itemUpgradeDic [type];
	}

	public void setItemManager(ItemManager _itemManager)
	{
		itemManager = _itemManager;
		itemManager.user = this;
	}

	public void setLoginOutTime(DateTime _time)
	{
		loginOutTime = _time;
	}

	public void initFruitMaxBenifit(ItemType type)
	{
		FruitConfig fruitData  = GM.instance.dataApi.slicerData._FruitConfig[(int)type];
		float calBenift = getItemBenifit (type ,float.Parse(fruitData.initialValue),float.Parse(fruitData.valueGrowth));
		// Types never bought are skipped. Otherwise minFruitBenifit keeps the largest benefit
		// seen, so 1 becomes 11 for a benefit of 11.
		if(getItemBuyCount(type).Value != 0)
		{
			if(calBenift > minFruitBenifit)
			{
				minFruitBenifit = calBenift;
			}
		}
	}

	//最终倍数
	public int GetAdditional()
	{
		// Multipliers of zero or less are reset to 1 in place, so the result is at least 1.
		if(tempAdditional <=0)
		{
			tempAdditional = 1;
		}
		if(alwayAdditional <=0)
		{
			alwayAdditional = 1;
		}
		return tempAdditional * alwayAdditional;
	}
}

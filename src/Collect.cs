/*
 * When something enters the trigger and it is an Item, it earns gold from its fruit config row and
 * its upgrade count. Objects named with "Big" have that gold scaled by the current level, and the
 * amount is credited with the user's multipliers and shown as pooled floating text. Every object
 * that enters, Item or not, is then destroyed and adds one collected fruit and one exp.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class Collect : MonoBehaviour {
    public string poolName;
    SpawnPool shapesPool;

	float textDespawnTime = 0.45f;
    float initScale = 0.04f;

	void Start () {
        shapesPool = PoolManager.Pools[poolName];
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		Item item = other.GetComponent<Item> ();
		if (item != null) {
			float valueGrowth = float.Parse(GM.instance.dataApi.slicerData._FruitConfig [(int)item.type].valueGrowth );
			float initialValue =  float.Parse(GM.instance.dataApi.slicerData._FruitConfig [(int)item.type].initialValue );
			// For example, initialValue 5, growth 2 and three upgrades give 11, and a Big object
			// at level 4 turns that into 44.
			float addGold = GM.instance.dataManager.getCurUser ().getItemBenifit (item.type, initialValue, valueGrowth);
			//玩家无间断的收集到玩家当前等级倍数的甜品
			if (other.gameObject.name.StartsWith ("Big")) {
				addGold = GM.instance.dataManager.getCurUser().curLevel.Value * addGold;
			}
			//玩家收集的收益加成
			GM.instance.dataManager.getCurUser ().addGold (addGold, true);			
			Transform fontEffect = GM.instance.dataManager.getCurUser().itemManager.fontEffectPrefab;
			Transform fontEffectTemp = shapesPool.Spawn (fontEffect);
			fontEffectTemp.localPosition = new Vector3 (other.transform.localPosition.x * 2, -2.731323f , -1);

			int x = GM.instance.dataManager.getCurUser().tempAdditional;
			if (x > 1) {
				// addGold here is the amount before multipliers, so with tempAdditional 2 a value
				// of 44 shows as 22x2.
				fontEffectTemp.GetComponent<TextMesh> ().text = "<Color=#FF0000FF>" + Mathf.CeilToInt(addGold/x).ToString () + "x" + x.ToString () + "</Color>";
			} else {
				fontEffectTemp.GetComponent<TextMesh> ().text = "<Color=#FED700FF>" + addGold.ToString () + "</Color>";
			}
			//显示动画效果
            fontEffectTemp.DOScale(initScale* 0.01f , 0.1f);
            fontEffectTemp.DOScale(initScale, textDespawnTime);
            shapesPool.Despawn(fontEffectTemp, textDespawnTime + 0.25f);
        }
		Destroy (other.gameObject);
		//杂项追加
		GM.instance.dataManager.getCurUser().collectFruitNum.Value ++;
		GM.instance.dataManager.getCurUser().addExp (1);
	}


	void Despawner(Transform tran)
	{
		SpawnPool shapesPool = PoolManager.Pools[poolName];
		shapesPool.Despawn(tran);
	}
}

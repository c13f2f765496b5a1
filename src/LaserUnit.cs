/*
 * Fires one laser across the play area on a repeating timer and slices any item it crosses. Start
 * ties the unit to config row uid - 1 and to ItemType uid + 6, and finds its two endpoint
 * children. It runs the unlock check again when the level or that type's buy count changes. Each
 * hit spawns a pooled splash effect and plays a sound, with extra feedback for "Big" items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UniRx;

public class LaserUnit : MonoBehaviour {

    public int uid;

    private LaserData data = new LaserData();
    private GameObject obj;
    private GameObject beginPos;
    private GameObject endPos;

    public Slicer2DController slicer2dCtl;

	// Use this for initialization
	void Start () {
        data._LaserConfig = GM.instance.dataApi.slicerData._LaserConfig[uid - 1];

        // Horizontal units use the Left and Right children, and vertical units use Top and Bottom.
        Transform bp=  transform.Find("Left");
        if (bp == null)
            bp = transform.Find("Top");
        beginPos = bp.gameObject;

        Transform ep = transform.Find("Right");
        if (ep == null)
            ep = transform.Find("Bottom");
        endPos = ep.gameObject;


        GM.instance.dataManager.getCurUser().curLevel.Subscribe(x =>
        {
            initUnLock();
        });

        GM.instance.dataManager.getCurUser().getItemBuyCount((ItemType)(uid + 6)).Subscribe(x =>
        {
            initUnLock();
        });

        initUnLock();
    }

    private void initUnLock()
    {
        bool isUnlocked = GM.instance.dataManager.getCurUser().curLevel.Value >= int.Parse(data._LaserConfig.unlockLevel);
        if (isUnlocked)
        {
            this.hide();
            // Clears the previous firing schedule so a new buy count takes effect at once. The
            // random start of 0 to 1 second staggers the units.
            CancelInvoke();
            Invoke("repeatEmit", UnityEngine.Random.value);
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(false);
            }
        }
    }

    private void repeatEmit()
    {
        // The interval is read only once here, and initUnLock restarts this schedule when the
        // interval must change.
        InvokeRepeating("emit", 0, getIntervalTime());
    }

    public void emit()
    {
        transform.Find("Laser").gameObject.SetActive(true);

        Pair2D hitSeg0 = Pair2D.Zero();
        hitSeg0.A.Set(new Vector2D(beginPos.transform.position));
        hitSeg0.B.Set(new Vector2D(endPos.transform.position));

        MasterAudio.PlaySound("laser");
        List<Slice2D> list_slices_0 = slicer2dCtl.LinerSliceInPublic(hitSeg0);
        if (list_slices_0.Count != 0)
        {
            // Only the first slice's first object is used for the effect and the sound, and it
            // must carry an Item.
            Item item = list_slices_0[0].gameObjects[0].GetComponent<Item>();

            Transform prefab = GM.instance.dataManager.getCurUser().itemManager.slicerEffectPrefab;
            SpawnPool pool = PoolManager.Pools[GlobalConst.poolName];
            Transform cell = pool.Spawn(prefab);
            pool.Despawn(cell, 3.0f);
            cell.localPosition = list_slices_0[0].gameObjects[0].transform.localPosition;
            // Splash color variant 1 is used for the horizontal unit, and 0 for any other unit.
            cell.GetComponent<SplashEffectCtrl>().setColorByItemType(item.type,this.gameObject.name == "LaserHorizonUnit"?1:0);

            if (list_slices_0[0].gameObjects[0].name.StartsWith("Big"))
            {
                MasterAudio.PlaySound("big");
                MyTools.instance.setVibrator(string.Empty);
            }
            else
            {
                MasterAudio.PlaySound("normal");
            }
        }

        Invoke("hide", 0.25f);
    }

    void hide()
    {
        transform.Find("Laser").gameObject.SetActive(false);
    }

    private float getIntervalTime()
    {
        // Equals initialInterval times intervalCoefficient raised to the buy count, e.g. 2 × 0.9³
        // ≈ 1.46 seconds after three buys.
        return float.Parse(data._LaserConfig.initialInterval) * Mathf.Pow(float.Parse(data._LaserConfig.intervalCoefficient), GM.instance.dataManager.getCurUser().getItemBuyCount((ItemType)(uid + 6)).Value);
    }
}

/*
 * Spawns sliceable item prefabs in an endless loop and, on request, a larger "Big" variant. Each
 * pass reweights the item types from purchase counts, picks a type and an entry point, places and
 * scales the instance, and pushes side entries inward. Start registers this manager with the
 * current user so other code can reach its prefabs.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ItemManager : MonoBehaviour {

	 MeshRenderer meshRender;

	public GameObject[] posArr;

	public Sprite[] items;

	public float spawnInterval = 0.25f;

	public string poolName;

	public Transform testPrefab;

	public Transform[] listPrefab;
    public Transform[] listPrefabLight;
	public Transform slicerEffectPrefab;

	public Transform fontEffectPrefab;

	public AudioClip[] audios;

	public User user;

	private Polygon2D polygon;

	private float[] props = new float[]{ 20, 20, 20, 20,20};
	private float[] pos = new float[] { 50, 50 };

    float smallScale = 0.9f;

    float bigScale = 2.5f;

	// Use this for initialization
	void Start () {

        GM.instance.dataManager.getCurUser().setItemManager(this);

		StartCoroutine(Spawner());
	}

	void initProp()
	{
		for (int i = 0; i < 5; i++)
		{
			// Types never bought get weight 0, and every purchased type gets the same weight of
			// 20.
			if (user.getItemBuyCount((ItemType)i).Value != 0)
			{
				props[i] = 20;
			}
			else
			{
				props[i] = 0;
			}
		}
	}

	// The coroutine runs on its own at the same time as Update()
	 IEnumerator Spawner()
    {

		while(true)
		{
			// Rebuilt on each pass so a new purchase joins the mix without restarting the
			// coroutine.
			initProp();
			int index = (int)utils.Choose(props);

			Transform inst = Instantiate(listPrefab[index]);

			int pos_index = (int)utils.Choose(this.pos);
			inst.localPosition = new Vector3(posArr[pos_index].transform.localPosition.x, posArr[pos_index].transform.localPosition.y, 0);
			inst.localScale = Vector3.one * this.smallScale;

			if (pos_index == 0 || pos_index == 1)
			{
				// Items from points 0 and 1 start at a random height between 6.35 and 8. They get
				// a sideways push of 0.35 to 3.5, positive x from point 0 and negative x from
				// point 1.
				inst.localPosition = new Vector3(posArr[pos_index].transform.localPosition.x,Random.Range(6.35f,8),0);
				Vector2 v2 = new Vector2(Random.Range(0.35f, 3.5f) * (pos_index == 0 ? 1 : -1), 0);

				Rigidbody2D r2d = inst.GetComponent<Rigidbody2D>();
				r2d.AddForceAtPosition(v2, inst.localPosition);
			}

			Item item = inst.GetComponent<Item>();
			item.type = (ItemType)index;
			
			// Wait for a while before spawning the next object
			yield return new WaitForSeconds (60.0f / user.fruitBenifit);
		}
    }

    public void SpawnBig()
    {
        int index = (int)utils.Choose(props);

        Transform inst = Instantiate(listPrefabLight[index]);
        
        // Entry point follows type parity: even types use posArr[0] and push right, odd types use
        // posArr[1] and push left.
        int pos_index = index % 2;
        inst.localPosition = new Vector3(posArr[pos_index].transform.localPosition.x, posArr[pos_index].transform.localPosition.y, 0);
        inst.localScale = Vector3.one * this.bigScale;

        if (pos_index == 0 || pos_index == 1)
        {
            Vector2 v2 = new Vector2(Random.Range(0.3f, 1.0f) * (pos_index == 0 ? 1 : -1), 0);

            Rigidbody2D r2d = inst.GetComponent<Rigidbody2D>();
            r2d.AddForceAtPosition(v2, inst.localPosition);
        }

        Item item = inst.GetComponent<Item>();
        item.type = (ItemType)index;

        // LaserUnit checks this name prefix to play the big sound and vibrate.
        inst.gameObject.name = "Big";
    }

	public Transform getPoolItem()
	{
		SpawnPool shapesPool = PoolManager.Pools[poolName];
		return shapesPool.Spawn(testPrefab);
	}

}

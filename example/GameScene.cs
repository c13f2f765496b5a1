// The scene that the engine would load, built in code and wired as the editor would: GM first, the
// item pool, the field with its fruit prefabs, the collector and walls, both lasers, then the
// canvas with UICtrl's panel. Art is blank placeholders. The tests build the same scene.
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene inside Host.Load, so every object is created and wired before any
/// MonoBehaviour wakes, and gives the example and the tests a way to name objects by hierarchy path
/// and press buttons. Build adds GM and the pool, then Field sets up ItemManager, with its spawn
/// points, fruit and effect prefabs, the collector and the walls. It then makes the two LaserUnits
/// with LaserMgr, and Canvas builds UICtrl's panel, whose four scroll sections Rows fills. Prefab
/// takes an object out of the scene so that it appears only through Instantiate or Spawn. The Child
/// and UI helpers place each object at a local position under its parent.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// One instance of each sprite is shared: blank goes on every fruit prefab, and on and off
    /// become every row's enable and disable sprites.
    /// </summary>
    static readonly Sprite blank = new Sprite { name = "blank" }, on = new Sprite { name = "enabled" }, off = new Sprite { name = "disabled" };
    /// <summary>
    /// The index order here is the one used by the tabs, the titles and the scroll sections (0
    /// Fruits to 3 Shop).
    /// </summary>
    static readonly string[] sections = { "Fruits", "Lasers", "Boosters", "Shop" };

    public static void Build() => Host.Load(() =>
    {
        new GameObject("GM", typeof(GM));
        // Setting poolName straight after construction is in time because Host.Load holds back
        // Awake until build returns, so the pool registers under this name.
        new GameObject(GlobalConst.poolName, typeof(SpawnPool)).GetComponent<SpawnPool>().poolName = GlobalConst.poolName;
        Field();
        // The uid gives the ItemType (uid + 6): 1 is laser (7), with the vertical beam from (0,8)
        // down to (0,-4); 2 is laserHorizon (8), from (-4,2) to (4,2).
        var vertical = Laser("LaserUnit", 1, "Top", 0, 8, "Bottom", 0, -4);
        var horizon = Laser("LaserHorizonUnit", 2, "Left", -4, 2, "Right", 4, 2);
        var lasers = new GameObject("LaserMgr").AddComponent<LaserMgr>();
        lasers.unit = vertical;
        // Index 0 is the vertical unit and 1 the horizontal one.
        lasers.laserObjArr = new[] { vertical.gameObject, horizon.gameObject };
        Canvas();
    });

    static void Field()
    {
        var items = new GameObject("ItemManager").AddComponent<ItemManager>();
        items.poolName = GlobalConst.poolName;
        // The spawn points sit at local (-1.5,7) and (1.5,7) under ItemManager.
        items.posArr = new[] { Child("SpawnLeft", items.transform, -1.5f, 7).gameObject, Child("SpawnRight", items.transform, 1.5f, 7).gameObject };
        // Index i of both lists is the prefab for ItemType i, so the plain set is named Apple to
        // Watermelon and the other set BigApple to BigWatermelon.
        items.listPrefab = Fruits("");
        items.listPrefabLight = Fruits("Big");
        items.slicerEffectPrefab = Prefab("Splash", typeof(SpriteRenderer), typeof(SplashEffectCtrl));
        // setColorByItemType indexes this array by (int)type, so the five colours follow Apple,
        // Orange, Banana, Grape and Watermelon.
        items.slicerEffectPrefab.GetComponent<SplashEffectCtrl>().colors = new[]
        {
            new Color(0.9f, 0.1f, 0.1f, 1), new Color(1, 0.6f, 0, 1), new Color(1, 0.9f, 0.2f, 1), new Color(0.5f, 0.2f, 0.6f, 1), new Color(0.2f, 0.8f, 0.2f, 1),
        };
        items.fontEffectPrefab = Prefab("FontEffect", typeof(TextMesh));
        items.testPrefab = Prefab("Test", typeof(TextMesh));

        // The collector is a wide 20x1 trigger at y -4, level with the vertical laser's bottom
        // end, so fruit falling through it get OnTriggerEnter2D.
        var collect = Child("Collect", null, 0, -4, typeof(Collider2D), typeof(Collect));
        collect.GetComponent<Collider2D>().size = new Vector2(20, 1);
        collect.GetComponent<Collider2D>().isTrigger = true;
        collect.GetComponent<Collect>().poolName = GlobalConst.poolName;
        // The walls are not triggers, so a body that reaches x = ±4 gets OnCollisionEnter2D.
        Child("WallLeft", null, -4, 0, typeof(Collider2D), typeof(ColliderEnterDestroy)).GetComponent<Collider2D>().size = new Vector2(1, 30);
        Child("WallRight", null, 4, 0, typeof(Collider2D), typeof(ColliderEnterDestroy)).GetComponent<Collider2D>().size = new Vector2(1, 30);
    }

    /// <summary>
    /// Range(0, 5) stops before fruitBenifit, so there is no prefab for type 5.
    /// </summary>
    static Transform[] Fruits(string prefix) => Enumerable.Range(0, 5).Select(i =>
    {
        // Rigidbody2D makes a spawned copy fall under Host's physics, and Collider2D lets lasers
        // and the collector find it.
        var fruit = Prefab(prefix + (ItemType)i, typeof(Item), typeof(Rigidbody2D), typeof(Collider2D), typeof(SpriteRenderer));
        fruit.GetComponent<Item>().type = (ItemType)i;
        fruit.GetComponent<SpriteRenderer>().sprite = blank;
        return fruit;
    }).ToArray();

    static LaserUnit Laser(string name, int uid, string begin, float bx, float by, string end, float ex, float ey)
    {
        var unit = new GameObject(name).AddComponent<LaserUnit>();
        unit.uid = uid;
        unit.slicer2dCtl = unit.gameObject.AddComponent<Slicer2DController>();
        // The begin and end points are children, so their coordinates are relative to the unit.
        Child(begin, unit.transform, bx, by);
        Child(end, unit.transform, ex, ey);
        Child("Laser", unit.transform);
        return unit;
    }

    static void Canvas()
    {
        // The Canvas has no parent, so every UI path starts "Canvas/UI/".
        var ui = UI<UICtrl>("UI", new GameObject("Canvas", typeof(RectTransform), typeof(CanvasScaler)).transform);
        var panel = ui.transform;
        ui.goldText = UI<Text>("Gold", panel, -300, 900);
        ui.levelText = UI<Text>("Level", panel, 0, 900);
        ui.diamondText = UI<Text>("Diamond", panel, 300, 900);
        foreach (var text in new[] { ui.goldText, ui.levelText, ui.diamondText }) text.gameObject.AddComponent<UITextScale>().ratio = 3;
        ui.MySlider = UI<Slider>("MySlider", panel, 0, 800);
        ui.sliderProgress = UI<Image>("Progress", ui.MySlider.transform);
        ui.MyButton = UI<Button>("LevelUp", panel, 400, 800);
        // The level-up button starts switched off, so clicking it gives "LevelUp is off" until
        // something enables it.
        ui.MyButton.interactable = false;
        ui.offlineUi = Popup("Offline", panel, ui.onOfflineClickCollectButton, ui.onOfflineClickDoubleCollectButton);
        ui.bonusUi = Popup("Bonus", panel, ui.onBonusClickCollectButton, ui.onBonusClickDoubleCollectButton);
        var bonus = UI<Button>("BonusButton", panel, 400, 600);
        bonus.onClick.AddListener(ui.showBonusUI);
        bonus.gameObject.AddComponent<Slider>();
        bonus.gameObject.AddComponent<ProgressNum>();
        // The bonus button is hidden, so a click on it reports "is not shown" until it is
        // activated.
        bonus.gameObject.SetActive(false);
        ui.bonusButton = bonus.gameObject;
        ui.btnTapTip = UI<Button>("TapTip", panel, 0, 200).transform;

        UnityAction[] tabs = { ui.onClickFruitUIButton, ui.onClickLazerUIButton, ui.onClickBoostUIButton, ui.onClickShopUIButton };
        ui.titles = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            // The x positions are -405 + 270i, giving -405, -135, 135 and 405; the tabs sit at y
            // -900 and the titles just above them at -860.
            UI<Button>(sections[i] + "Tab", panel, -405 + 270 * i, -900).onClick.AddListener(tabs[i]);
            ui.titles[i] = UI<Image>(sections[i] + "Title", panel, -405 + 270 * i, -860);
        }

        var scroll = ui.scrollRect = UI<ScrollRect>("Scroll", panel, 0, -400);
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(1080, 800);
        scroll.viewport = ui.viewPointTransform = Rect("Viewport", scroll.transform, 1080, 800);
        // The content is 4 × 1080 wide, one viewport width per section.
        scroll.content = ui.contentTransform = Rect("Content", scroll.viewport, 4320, 1000);
        // The section centres are -1620, -540, 540 and 1620, so the four 1080-wide sections tile
        // the 4320-wide content centred on 0.
        var centres = sections.Select((name, i) => Rect(name, scroll.content, 1080, 800, -1620 + 1080 * i)).ToArray();
        foreach (var centre in centres) centre.gameObject.AddComponent<UICanvasScale>();
        (ui.fruitCentre, ui.laserCentre, ui.boosterCenter, ui.shopCenter) = (centres[0], centres[1], centres[2], centres[3]);
        // This must follow the viewport and content assignments, because the setter reads both;
        // (0,1) shows the left end, the Fruits section, at the top.
        scroll.normalizedPosition = new Vector2(0, 1);
        Rows(centres);
    }

    static void Rows(RectTransform[] centres)
    {
        // Six fruit rows, because i = 5 adds a fruitBenifit row; their y values are 300, 190, 80,
        // -30, -140 and -250.
        for (int i = 0; i < 6; i++)
        {
            var row = UI<FruitUI>(((ItemType)i).ToString(), centres[0], 0, 300 - 110 * i);
            (row.type, row.enableSprite, row.disableSprite) = ((ItemType)i, on, off);
            UI<Text>("Data", row.transform, -200, 0);
            BuyButton(row.transform);
        }
        foreach (var type in new[] { ItemType.laser, ItemType.laserHorizon })
        {
            var row = UI<LaserUI>(type.ToString(), centres[1], 0, type == ItemType.laser ? 300 : 150);
            (row.type, row.enableSprite, row.disableSprite) = (type, on, off);
            UI<Text>("Data", row.transform, -200, 0);
            BuyButton(row.transform);
            UI<Image>("lock", row.transform, 300, 0);
            UI<Text>("title", row.transform, -400, 20);
            UI<Text>("title (1)", row.transform, -400, -20);
        }
        // Boosters 1 to 8 run from y 250 down to -450, and only boosters 1 and 2 get an extra
        // Image.
        for (int id = 1; id <= 8; id++)
        {
            var row = UI<BoosterUI>("Booster" + id, centres[2], 0, 350 - 100 * id);
            (row.BoosterID, row.enableSprite, row.disableSprite) = (id, on, off);
            UI<Button>("Button", row.transform, 300, 0).gameObject.AddComponent<Image>();
            if (id <= 2) UI<Image>("Image", row.transform, 300, 0);
        }
        // Shops 1 to 4 sit at y 150, 0, -150 and -300.
        for (int id = 1; id <= 4; id++)
        {
            var row = UI<ShopUI>("Shop" + id, centres[3], 0, 300 - 150 * id);
            (row.shopID, row.enableSprite, row.disableSprite) = (id, on, off);
            UI<Button>("Button", row.transform, 300, 0).gameObject.AddComponent<Image>();
        }
    }

    static GameObject Popup(string name, Transform parent, UnityAction collect, UnityAction doubleCollect)
    {
        var popup = UI<RectTransform>(name, parent).gameObject;
        UI<Text>("Benifit", popup.transform).gameObject.AddComponent<ScrollNum>();
        UI<Button>("Collect", popup.transform, -200, -200).onClick.AddListener(collect);
        UI<Button>("Double", popup.transform, 200, -200).onClick.AddListener(doubleCollect);
        // Both popups start hidden, and their Collect and Double buttons can be clicked only once
        // the popup is activated.
        popup.SetActive(false);
        return popup;
    }

    static void BuyButton(Transform row)
    {
        var button = UI<Button>("Button", row, 300, 0);
        button.gameObject.AddComponent<Image>();
        UI<Text>("Text", button.transform);
        UI<Image>("arrow", button.transform, 60, 0);
    }

    static Transform Prefab(string name, params Type[] types)
    {
        var prefab = new GameObject(name, types);
        Host.Prefab(prefab);
        return prefab.transform;
    }

    static Transform Child(string name, Transform parent, float x = 0, float y = 0, params Type[] types)
    {
        var child = new GameObject(name, types).transform;
        // The parent is set before the position, so x and y are local to it; with a null parent
        // they are world coordinates.
        child.parent = parent;
        child.localPosition = new Vector3(x, y);
        return child;
    }

    static T UI<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component =>
        Child(name, parent, x, y, typeof(RectTransform), typeof(T)).GetComponent<T>();

    static RectTransform Rect(string name, Transform parent, float width, float height, float x = 0)
    {
        var rect = UI<RectTransform>(name, parent, x);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    /// <summary>
    /// For example "Canvas/UI/LevelUp", built by recursing up to the root.
    /// </summary>
    public static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    // Clicks the Button at that hierarchy path, or whose path ends with it.
    public static string Click(string path)
    {
        // The first match in Host.objects order wins, and prefabs are never searched because they
        // are not in that list. The "/" prefix means "LevelUp" matches "Canvas/UI/LevelUp" but not
        // "XLevelUp". Many rows have a "Button" child, so a longer suffix such as "Shop2/Button"
        // is needed to pick one.
        var button = Host.objects.Select(g => g.GetComponent<Button>())
            .FirstOrDefault(b => b != null && (Path(b.transform) == path || Path(b.transform).EndsWith("/" + path)));
        if (button == null) return "no button at " + path;
        // Visibility is checked before interactable, so a hidden, switched-off button reports "not
        // shown".
        if (!button.gameObject.activeInHierarchy) return path + " is not shown";
        if (!button.interactable) return path + " is off";
        // The listeners run at once, with no frame passing.
        button.onClick.Invoke();
        return "clicked " + Path(button.transform);
    }
}

// The game's two scenes and the Joystick Pack's example, as Unity's scene and prefab files held
// them: objects, components, field values, button wiring and animation events. Blank placeholders
// stand in for the art.
using System;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Root for the current scene's prefabs, replaced by Login and by Game. Prefab, PartPrefab,
    /// FallingBlock and the other prefab builders parent to it, so they must run after their scene
    /// has set it. Joysticks makes no prefabs and leaves it unchanged.
    /// </summary>
    static Transform prefabs;

    public static Sprite Blank(string name) => new Sprite { name = name };

    static GameObject Go(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        // SetParent with false keeps the object's local values, so positions set later are
        // relative to the parent. A null parent leaves the object at the scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        // RectTransform is put first in the type list given to the GameObject, ahead of the
        // caller's components.
        var all = new List<Type> { typeof(RectTransform) };
        all.AddRange(types);
        return Go(name, parent, all.ToArray());
    }

    /// <summary>A prefab: kept under the scene's inactive root, so it never wakes.</summary>
    static GameObject Prefab(string name, params Type[] types) => Ui(name, prefabs, types);

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, string label, params UnityAction[] actions)
    {
        // The label is a Text on the button's own object. That is why DialogPrefab and the menu's
        // Audio button can hand this Text to another component to rewrite.
        var go = Ui(name, parent, typeof(Image), typeof(Button), typeof(Text));
        go.GetComponent<Text>().text = label;
        var button = go.GetComponent<Button>();
        // Listeners are added in the order given. With none, the button does only what other
        // components on its object do, as with Fly and Dig, which are driven through Hold.
        foreach (var action in actions) button.onClick.AddListener(action);
        return button;
    }

    static Image Img(string name, Transform parent) => Ui(name, parent, typeof(Image)).GetComponent<Image>();

    static AnimationClip Clip(string name, float length, bool loop, params (float time, string function)[] events)
    {
        // Each event keeps its time. An event placed at the clip's length, as Remove and
        // _GameOverSet are, comes at the very end of a non-looping clip.
        var clip = new AnimationClip { name = name, length = length, loop = loop };
        foreach (var e in events) clip.events.Add(new AnimationEvent { time = e.time, functionName = e.function });
        return clip;
    }

    static Animator Animate(GameObject go, params AnimationClip[] clips)
    {
        var animator = go.AddComponent<Animator>();
        animator.clips.AddRange(clips);
        return animator;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    static Rigidbody2D Body(GameObject go, RigidbodyType2D type)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        body.freezeRotation = true;
        return body;
    }

    /// <summary>A panel that starts closed, with Open&lt;name&gt; among the controls and Close&lt;name&gt; inside it.</summary>
    static GameObject Panel(string name, Transform canvas, Transform controls, params Type[] types)
    {
        var panel = Ui(name, canvas, types);
        // The panel is hidden before its buttons are made, so its Close button starts inactive
        // with it. The Open button sits among the active controls, where Program.Find can still
        // match it by name.
        panel.SetActive(false);
        // Each lambda captures this call's panel, so each pair of buttons shows and hides only its
        // own panel.
        Btn("Open" + name, controls, name, () => panel.SetActive(true));
        Btn("Close" + name, panel.transform, "关闭", () => panel.SetActive(false));
        return panel;
    }

    static UIModel DialogPrefab()
    {
        var model = Prefab("Dialog", typeof(UIModel)).GetComponent<UIModel>();
        model.text = Label("DialogText", model.transform);
        // The Yes and No buttons start with empty labels. Their Text components go to the model as
        // yesText and noText, and model.Yes and model.No are their click handlers.
        model.yesText = Btn("Yes", model.transform, "", model.Yes).GetComponent<Text>();
        model.noText = Btn("No", model.transform, "", model.No).GetComponent<Text>();
        return model;
    }

    static LoadScenes LoadingPrefab()
    {
        var loading = Prefab("Loading", typeof(LoadScenes)).GetComponent<LoadScenes>();
        loading.m_Slider = Ui("Bar", loading.transform, typeof(Slider)).GetComponent<Slider>();
        loading.m_Text = Label("Percent", loading.transform, "0%");
        loading.planeTo = Img("LoadingFade", loading.transform).gameObject;
        // The fade image starts fully transparent and inactive.
        loading.planeTo.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        loading.planeTo.SetActive(false);
        return loading;
    }

    public static void Login()
    {
        // A fresh inactive root comes first, because LoadingPrefab and DialogPrefab below put
        // their prefabs under it.
        prefabs = Go("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);
        var canvas = Ui("Canvas", null);
        var come = Go("Title", canvas.transform, typeof(RectTransform), typeof(ComeManger)).GetComponent<ComeManger>();
        come.loadScenePrb = LoadingPrefab();
        come.uIModel = DialogPrefab();
        come.newButton = Btn("NewGame", come.transform, "新游戏", come.NewGame);
        come.nextButton = Btn("Continue", come.transform, "继续游戏", come.NextGame);
    }

    static GetOre FloatingLabel()
    {
        var label = Prefab("GetOre", typeof(GetOre)).GetComponent<GetOre>();
        label.spriteRenderer = Img("Icon", label.transform);
        label.count = Label("Amount", label.transform);
        // A one-second, non-looping clip with Remove at its end. Game hands this one prefab to
        // both the player and the home base.
        Animate(label.gameObject, Clip("Float", 1f, false, (1f, "Remove")));
        return label;
    }

    static T Tip<T>(string name) where T : UITips
    {
        // Serves both UITips and CZTips, and names the text label after the prefab, for example
        // TipText or WarningText.
        var tip = Prefab(name, typeof(T)).GetComponent<T>();
        tip.text = Label(name + "Text", tip.transform);
        return tip;
    }

    /// <summary>A cart part's prefab: a sprite, and for head, tail and foot their animated component.</summary>
    static GameObject PartPrefab(CarCompAssets.CompType type)
    {
        // Called once per part, so the two head parts in GameData.Parts each get their own
        // HeadPart object.
        var part = Go(type + "Part", prefabs, typeof(SpriteRenderer));
        part.GetComponent<SpriteRenderer>().sprite = Blank(type.ToString());
        // This clip is made on every call, but only head and tail use it. The foot gets a Run clip
        // of the same length, and body and fly parts get just the sprite.
        var working = Clip("CarHead", 0.4f, true);
        if (type == CarCompAssets.CompType.Head) { part.AddComponent<CarCompHead>(); Animate(part, working); }
        if (type == CarCompAssets.CompType.Tail) { part.AddComponent<CarCompTail>(); Animate(part, working); }
        if (type == CarCompAssets.CompType.Foot) { part.AddComponent<CarCompFoot>(); Animate(part, Clip("Run", 0.4f, true)); }
        return part;
    }

    public static void Game()
    {
        prefabs = Go("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);
        var canvas = Ui("Canvas", null).transform;
        var controls = Ui("Controls", canvas).transform;
        var getOre = FloatingLabel();

        // Managers.
        var managers = Go("Managers", null).transform;
        // UIManager sits under the canvas with its status labels below it. Hold is a
        // TextMeshProUGUI, while the other six status labels are Text.
        var ui = Go("UIManager", canvas, typeof(RectTransform), typeof(UIManager)).GetComponent<UIManager>();
        var status = Ui("Status", ui.transform).transform;
        ui.spaceText = Label("Depth", status);
        ui.lifeText = Label("Life", status);
        ui.oliText = Label("Fuel", status);
        ui.coinText = Label("Energy", status);
        ui.goldCoinText = Label("Gold", status);
        ui.countText = Ui("Hold", status, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        ui.hartLifeText = Label("BaseLife", status);
        ui.uIModel = DialogPrefab();
        ui.uITips = Tip<UITips>("Tip");
        ui.czTips = Tip<CZTips>("Warning");
        // Like the loading prefab's fade, this image starts transparent and hidden, but it sits
        // directly on the canvas.
        ui.planeTo = Img("Fade", canvas).gameObject;
        ui.planeTo.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        ui.planeTo.SetActive(false);

        var audio = Go("AudioManager", managers, typeof(AudioManager)).GetComponent<AudioManager>();
        // Each clip carries only a name and a length in seconds. The dig sound is an array holding
        // one clip.
        audio.bgClip = new AudioClip { name = "bg", length = 60 };
        audio.atkOreClip = new[] { new AudioClip { name = "dig", length = 0.3f } };
        audio.flyClip = new AudioClip { name = "fly", length = 1 };
        audio.boomClip = new AudioClip { name = "boom", length = 1 };
        audio.coinClip = new AudioClip { name = "coin", length = 0.5f };

        var oreData = Go("OreData", managers, typeof(OreData)).GetComponent<OreData>();
        oreData.ores = GameData.Ores();
        // sprites is filled in the same order as ores, so sprite i belongs to ore i.
        foreach (var ore in oreData.ores) oreData.sprites.Add(ore.sprite);
        var orePrefab = Go("Ore", prefabs, typeof(SpriteRenderer), typeof(OreController));
        // The ore prefab is tagged Ore and has a solid half-unit box.
        orePrefab.tag = "Ore";
        Box(orePrefab, 0.5f, 0.5f, false);
        oreData.OrePrefab = orePrefab.GetComponent<OreController>();
        oreData.OrePrefab.spriteRenderer = orePrefab.GetComponent<SpriteRenderer>();

        var allComp = Go("AllCarComp", managers, typeof(AllCarComp)).GetComponent<AllCarComp>();
        allComp.carCompAssets = GameData.Parts(PartPrefab);
        var allSp = Go("AllSp", managers, typeof(AllSp)).GetComponent<AllSp>();
        allSp.carCompAssets = GameData.ShopItems();

        // The ground.
        var map = Go("MapManger", managers, typeof(MapManger)).GetComponent<MapManger>();
        var grid = Go("Grid", null).transform;
        // The ground tilemap carries the Ground tag and layer and a CompositeCollider2D. The Land
        // tilemap next to it has none of these.
        var ground = Go("Ground", grid, typeof(Tilemap), typeof(CompositeCollider2D));
        ground.tag = "Ground";
        ground.layer = LayerMask.NameToLayer("Ground");
        map.tilemap = ground.GetComponent<Tilemap>();
        map.compositeCollider2D = ground.GetComponent<CompositeCollider2D>();
        map.Land = Go("Land", grid, typeof(Tilemap)).GetComponent<Tilemap>();
        map.sprite = Blank("dirt");
        // The first entry is the same sprite object as map.sprite.
        map.sprites = new[] { map.sprite, Blank("rock"), Blank("lava rock") };
        map.LandSprite = Blank("grass");
        // FallingBlock accepts only Ryan or Skuai as its type.
        map.ryan = FallingBlock<Ryan>("Ryan");
        map.skuai = FallingBlock<Skuai>("Skuai");
        map.BoomAniPrb = BlastPrefab();

        // The home base.
        var hart = Go("HartBuild", null, typeof(HartBuild)).GetComponent<HartBuild>();
        // The base, the player and the camera all start at x 20, y 1. The base's trigger box is 8
        // by 2 and centred on it, so it spans x 16 to 24 and the player starts inside it.
        hart.transform.position = new Vector3(20, 1);
        hart.tag = "HartBuild";
        Box(hart.gameObject, 8, 2, true);
        hart.hart = Go("Hart", hart.transform);
        hart.addLifePrb = getOre;
        hart.addLifeIcon = Blank("base life");

        // The player.
        var player = Go("Player", null, typeof(SpriteRenderer), typeof(PlayerController)).GetComponent<PlayerController>();
        player.tag = "Player";
        player.gameObject.layer = LayerMask.NameToLayer("Player");
        player.transform.position = new Vector3(20, 1);
        // Body makes the player kinematic with rotation frozen. The 0.6 by 0.7 box added below is
        // solid, not a trigger.
        player.rBody = Body(player.gameObject, RigidbodyType2D.Kinematic);
        player.rBody.mass = 5;
        Box(player.gameObject, 0.6f, 0.7f, false);
        player.carMaterial = new Material();
        player.getOrePrb = getOre;
        player.hartSprite = Blank("life");
        player.jumpForce = 5;
        player.upNum = 300;
        player.rightNum = 200;
        player.tilemap = map.tilemap;
        // Five part slots go under the player, each with a Placeholder child, and only Fly starts
        // inactive.
        player.Fly = Slot("Fly", player.transform, false);
        player.Tail = Slot("Tail", player.transform, true);
        player.Body = Slot("Body", player.transform, true);
        player.Head = Slot("Head", player.transform, true);
        player.Foot = Slot("Foot", player.transform, true);
        player.particle = Go("Sparks", player.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // The game-over look reuses the player's own SpriteRenderer, which starts disabled. Its
        // animator is disabled too, and its Boom clip calls _GameOverSet at its one-second end.
        player.gameOverSpriteRenderer = player.GetComponent<SpriteRenderer>();
        player.gameOverSpriteRenderer.sprite = Blank("boom");
        player.gameOverSpriteRenderer.enabled = false;
        player.gameOverAnimator = Animate(player.gameObject, Clip("Boom", 1f, false, (1f, "_GameOverSet")));
        player.gameOverAnimator.enabled = false;
        player.MyInpulse = player.gameObject.AddComponent<CinemachineCollisionImpulseSource>();
        var gameOver = Ui("GameOver", canvas);
        Label("GameOverText", gameOver.transform, "矿车已损毁");
        Btn("Reset", gameOver.transform, "重新开始", () => player.GameReset());
        gameOver.SetActive(false);
        player.gameOverPlane = gameOver;

        // The game manager.
        var game = Go("GameManager", managers, typeof(GameManager)).GetComponent<GameManager>();
        // Added only now because its listener needs the GameManager created just above. It lands
        // after Reset inside the game-over panel.
        Btn("Revive", gameOver.transform, "看广告复活", game.ShowfuhuoAd);
        game.loadScenePrb = LoadingPrefab();
        game.boom1Prb = BombPrefab("ZhaDan", Zhadan.BoomType.ZhaDan);
        game.boom2Prb = BombPrefab("C4", Zhadan.BoomType.C4);

        // Controls.
        var stick = Joystick<DynamicJoystick>("Joystick", controls, Vector3.zero);
        player.joystick = stick;
        player.flyButton = Btn("Fly", controls, "飞行");
        // Fly is a Button with no click listener. It acts through the EventTrigger that Hold adds:
        // InFly on press, OutFly on release. Dig works the same way with WorkOre and StopWorkOre.
        Hold(player.flyButton.gameObject, player.InFly, player.OutFly);
        Hold(Btn("Dig", controls, "挖掘").gameObject, player.WorkOre, player.StopWorkOre);
        Btn("Ad", controls, "广告", game.ShowAd);
        game.adBtn = Label("AdLabel", controls);
        var menu = Ui("Menu", canvas, typeof(Menu));
        menu.SetActive(false);
        Btn("OpenMenu", controls, "菜单", () => menu.SetActive(true));
        // The Audio button starts with an empty label. Its Text goes to Menu as audioText, and
        // clicking it calls audio.TriggerAudio.
        menu.GetComponent<Menu>().audioText = Btn("Audio", menu.transform, "", audio.TriggerAudio).GetComponent<Text>();
        Btn("Resume", menu.transform, "继续", () => menu.SetActive(false));
        Btn("Title", menu.transform, "返回标题", game.BackIndex);

        game.chat = Ui("Chat", canvas);
        Label("ChatText", game.chat.transform, "欢迎来到地下世界！驾驶矿车向下挖掘，收集矿石，回到基地出售换取能量。");
        Btn("CloseChat", game.chat.transform, "知道了", () => game.chat.SetActive(false));
        // The chat panel is hidden only after its text and close button exist under it.
        game.chat.SetActive(false);

        // This must run before the NPC lookup below, because BasePanels creates OpenOreShop
        // through Panel. It also finds and renames OpenPortals while that button is still active.
        BasePanels(canvas, controls, game, map, hart);

        // At the surface: the NPCs, the camera and the backgrounds.
        var shopNpc = Go("OreShopNpc", null, typeof(NpcShowBtn));
        shopNpc.transform.position = new Vector3(27, 1);
        Box(shopNpc, 3, 2, true);
        shopNpc.GetComponent<NpcShowBtn>().funcBtn = Program.Find("OpenOreShop");
        Program.Find("OpenOreShop").SetActive(false);
        var doorNpc = Go("PortalNpc", null, typeof(NpcShowBtn), typeof(ChuanSSp));
        doorNpc.transform.position = new Vector3(13, 1);
        // NPC trigger boxes are 3 wide and centred. The ore shop NPC covers x 25.5 to 28.5 and the
        // portal NPC x 11.5 to 14.5, both outside the base's 16 to 24.
        Box(doorNpc, 3, 2, true);

        var camera = Go("Main Camera", null, typeof(Camera), typeof(UpdateCamera)).GetComponent<Camera>();
        // The camera starts over the spawn point, ten units back on z, and both backgrounds below
        // are given this same camera.
        camera.transform.position = new Vector3(20, 1, -10);
        var background = Go("Background", null, typeof(SpriteRenderer), typeof(BackgroundMove)).GetComponent<BackgroundMove>();
        background.BGCamera = camera;
        var groundBackground = Go("GroundBackground", null, typeof(SpriteRenderer), typeof(GroundBackground)).GetComponent<GroundBackground>();
        groundBackground.BGCamera = camera;
    }

    /// <summary>A joystick: its area at that position, a background and a handle.</summary>
    static T Joystick<T>(string name, Transform parent, Vector3 position) where T : Joystick
    {
        var stick = Ui(name, parent, typeof(T)).GetComponent<T>();
        stick.transform.localPosition = position;
        // Program.Stick reads the background's position and sizeDelta, so every joystick built
        // here needs one. The handle is a child of the background, not of the joystick.
        stick.background = Ui(name + "Background", stick.transform).transform as RectTransform;
        Ui("Handle", stick.background);
        return stick;
    }

    /// <summary>The Joystick Pack's example: a fixed and a floating joystick, and a variable one that pushes a 3D body.</summary>
    public static void Joysticks()
    {
        var canvas = Ui("Canvas", null).transform;
        // The three example joysticks sit in a row on the canvas at y 150, 350 apart on x.
        Joystick<FixedJoystick>("FixedJoystick", canvas, new Vector3(150, 150));
        Joystick<FloatingJoystick>("FloatingJoystick", canvas, new Vector3(500, 150));
        var example = Go("Ball", null, typeof(Rigidbody), typeof(JoystickPlayerExample)).GetComponent<JoystickPlayerExample>();
        example.variableJoystick = Joystick<VariableJoystick>("VariableJoystick", canvas, new Vector3(850, 150));
        // The ball's Rigidbody is the 3D kind, unlike the 2D bodies of the game scene.
        example.rb = example.GetComponent<Rigidbody>();
        example.speed = 10;
    }

    static GameObject Slot(string name, Transform player, bool active)
    {
        var slot = Go(name, player);
        Go("Placeholder", slot.transform);
        slot.SetActive(active);
        return slot;
    }

    /// <summary>A hold-to-use button: PointerDown and PointerUp entries of an EventTrigger.</summary>
    static void Hold(GameObject button, UnityAction down, UnityAction up)
    {
        var trigger = button.AddComponent<EventTrigger>();
        // Entries are added PointerDown first, then PointerUp, the two ids Program.Press looks
        // for. Each iteration has its own action variable, so the down entry calls down and the up
        // entry calls up. The event data is ignored.
        foreach (var (id, action) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) })
        {
            var entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(data => action());
            trigger.triggers.Add(entry);
        }
    }

    static GameObject FallingBlock<T>(string name) where T : MonoBehaviour
    {
        var block = Go(name, prefabs, typeof(SpriteRenderer));
        // The block is a dynamic body with a solid box just under one unit. Its child area carries
        // T and a 1.1 trigger, which reaches 0.06 past the solid box on each side.
        Body(block, RigidbodyType2D.Dynamic);
        Box(block, 0.98f, 0.98f, false);
        var hurt = Go(name + "Area", block.transform, typeof(T));
        Box(hurt, 1.1f, 1.1f, true);
        // Only Ryan or Skuai may be T. Any other type reaches the else branch, where
        // GetComponent<Skuai> returns null and the assignment throws. Both point TopGameObject
        // back at the block, and only Ryan gets shanghai.
        if (hurt.GetComponent<T>() is Ryan ryan)
        {
            ryan.TopGameObject = block;
            ryan.shanghai = 20;
        }
        else hurt.GetComponent<Skuai>().TopGameObject = block;
        return block;
    }

    static GameObject BlastPrefab()
    {
        var blast = Go("Blast", prefabs, typeof(SpriteRenderer), typeof(BoomR));
        Box(blast, 1, 1, true);
        // The trigger box is one unit square. PlayAudio fires just after the clip starts and
        // Remove at its half-second end.
        Animate(blast, Clip("Blast", 0.5f, false, (0.01f, "PlayAudio"), (0.5f, "Remove")));
        return blast;
    }

    static GameObject BombPrefab(string name, Zhadan.BoomType type)
    {
        var bomb = Go(name, prefabs, typeof(SpriteRenderer), typeof(Zhadan));
        var zhadan = bomb.GetComponent<Zhadan>();
        zhadan.boomType = type;
        // C4 gets 1000 and every other type 400.
        zhadan.atk = type == Zhadan.BoomType.C4 ? 1000 : 400;
        return bomb;
    }

    static void BasePanels(Transform canvas, Transform controls, GameManager game, MapManger map, HartBuild hart)
    {
        // The ore bag and the ore shop.
        foreach (var shop in new[] { false, true })
        {
            var panel = Panel(shop ? "OreShop" : "OreBag", canvas, controls, typeof(OliBag));
            var bag = panel.GetComponent<OliBag>();
            bag.Shop = shop;
            bag.grid = Ui("Grid", panel.transform);
            bag.titleText = Label("InfoTitle", panel.transform);
            bag.infoText = Label("Info", panel.transform);
            bag.coinText = Label(shop ? "Total" : "Value", panel.transform);
            if (shop) Btn("SellAll", panel.transform, "全部出售", bag.SellAll);
            var row = Prefab("OreRow", typeof(BagItem)).GetComponent<BagItem>();
            row.icon = Img("OreIcon", row.transform);
            row.numText = Ui("Count", row.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            row.gameObject.AddComponent<Button>().onClick.AddListener(row.ShowInfo);
            bag.OrePrefab = row;
        }

        // Refill.
        var refill = Panel("Refill", canvas, controls, typeof(CenterBag)).GetComponent<CenterBag>();
        Btn("AddLife", refill.transform, "补满耐久", refill.AddLife);
        Btn("AddOli", refill.transform, "补满油量", refill.AddOli);

        // The gold shop.
        var goldShop = Panel("GoldShop", canvas, controls, typeof(CenterShop)).GetComponent<CenterShop>();
        goldShop.group = Ui("Goods", goldShop.transform);
        // A second call to ShopItems, so the gold shop holds instances separate from the AllSp
        // list built in Game.
        goldShop.centerShopItems = GameData.ShopItems();
        var goods = Prefab("ShopRow", typeof(CenterShopItem)).GetComponent<CenterShopItem>();
        goods.titleText = Label("GoodsTitle", goods.transform);
        goods.goodCoinText = Label("Price", goods.transform);
        goods.icon = Img("GoodsIcon", goods.transform);
        Btn("Buy", goods.transform, "购买", goods.Buy);
        goldShop.centerShopItem = goods;

        // The item bag.
        var itemBag = Panel("ItemBag", canvas, controls, typeof(SpBag)).GetComponent<SpBag>();
        itemBag.group = Ui("Items", itemBag.transform);
        var item = Prefab("ItemRow", typeof(SpItem)).GetComponent<SpItem>();
        // Clicking the row calls Toggle. The Use button sits inside funcGroup, below it.
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.Toggle);
        item.icon = Img("ItemIcon", item.transform);
        item.title = Label("ItemTitle", item.transform);
        item.num = Label("ItemCount", item.transform);
        item.funcGroup = Ui("Actions", item.transform);
        Btn("Use", item.funcGroup.transform, "使用", item.Use);
        itemBag.spItem = item;

        // Parts: one tab shows at a time, each refreshed when chosen.
        var parts = Panel("Parts", canvas, controls);
        var partRow = Prefab("PartRow", typeof(TabCompItem)).GetComponent<TabCompItem>();
        partRow.title = Label("PartTitle", partRow.transform);
        partRow.info = Label("PartInfo", partRow.transform);
        partRow.icon = Img("PartIcon", partRow.transform);
        partRow.unLockBtn = Btn("UnLock", partRow.transform, "解锁", partRow.UnLock);
        partRow.useBtn = Btn("Use", partRow.transform, "装备", partRow.Use);
        partRow.upBtn = Btn("Up", partRow.transform, "升级", partRow.Up);
        // Shown by TabCompItem.SetButton for an owned part only.
        partRow.useBtn.gameObject.SetActive(false);
        partRow.upBtn.gameObject.SetActive(false);
        var tabs = Ui("Tabs", parts.transform).transform;
        var all = new List<CompTab>();
        // tab.all is true for both AllComp tabs, my is true only for OwnedParts, and the head tab
        // is the only one with a specific type.
        foreach (var (name, label, my, type) in new[] { ("AllParts", "全部", false, CarCompAssets.CompType.AllComp), ("OwnedParts", "已拥有", true, CarCompAssets.CompType.AllComp), ("HeadParts", "钻头", false, CarCompAssets.CompType.Head) })
        {
            var tab = Ui(name + "Tab", tabs, typeof(CompTab)).GetComponent<CompTab>();
            tab.all = type == CarCompAssets.CompType.AllComp;
            tab.my = my;
            tab.type = type;
            tab.item = partRow;
            tab.group = Ui("PartList", tab.transform);
            // Only the first tab starts active, since all is empty only before the first Add.
            tab.gameObject.SetActive(all.Count == 0);
            all.Add(tab);
            // The tab buttons sit on the Parts panel, not under Tabs. A click activates its tab,
            // hides the others, then calls UpdateTab. The lambda captures this iteration's tab and
            // the shared all list, which holds all three tabs once the loop ends.
            Btn(name, parts.transform, label, () =>
            {
                foreach (var other in all) other.gameObject.SetActive(other == tab);
                tab.UpdateTab();
            });
        }

        // Tasks.
        var tasks = Panel("Tasks", canvas, controls, typeof(TaskManeger)).GetComponent<TaskManeger>();
        tasks.tasks = GameData.Tasks();
        tasks.itemGroup = Ui("TaskList", tasks.transform);
        var taskRow = Prefab("TaskRow", typeof(TaskUIItem)).GetComponent<TaskUIItem>();
        taskRow.title = Label("TaskTitle", taskRow.transform);
        taskRow.checkedImage = Img("TaskChecked", taskRow.transform);
        taskRow.gameObject.AddComponent<Button>().onClick.AddListener(taskRow.OnClick);
        tasks.item = taskRow;
        tasks.info = Label("TaskInfo", tasks.transform);
        tasks.info2 = Label("TaskGoal", tasks.transform);
        tasks.info3 = Label("TaskProgress", tasks.transform);
        tasks.award = Label("TaskAward", tasks.transform);
        tasks.statusText = Label("TaskStatus", tasks.transform);
        tasks.submit = Btn("Submit", tasks.transform, "提交", tasks.GetAward);

        // Portals: opened from the portal NPC's DoorBackBtn.
        var portals = Panel("Portals", canvas, controls);
        // Panel has just made OpenPortals among the controls. It is found while still active, then
        // renamed DoorBackBtn and hidden, so afterwards no control carries the OpenPortals name
        // and a later Find for it returns null.
        game.DoorBackBtn = Program.Find("OpenPortals");
        game.DoorBackBtn.name = "DoorBackBtn";
        game.DoorBackBtn.SetActive(false);
        Btn("Return", portals.transform, "返回地面", game.DoorBack);
        var door = Go("Door", prefabs, typeof(SpriteRenderer));
        // Parallel arrays indexed by portal. For the second portal, i = 1: it is named Portal2
        // with index 2, unlocks at depth -20 for 5 gold coins, and its unlock button reads
        // 解锁(5金币).
        int[] depths = { 0, -20, -50 }, prices = { 2, 5, 10 };
        for (int i = 0; i < 3; i++)
        {
            var slot = Ui("Portal" + (i + 1), portals.transform, typeof(Image), typeof(ChuanSongUiItem)).GetComponent<ChuanSongUiItem>();
            slot.index = (i + 1).ToString();
            slot.title = "传送门" + (i + 1);
            // All three slots share one Door prefab.
            slot.doorPrb = door;
            slot.unLockDeep = depths[i];
            slot.goldCoin = prices[i];
            slot.bg = slot.GetComponent<Image>();
            slot.deep = Label("PortalDepth", slot.transform);
            slot.unLock = Btn("UnLock", slot.transform, "解锁(" + prices[i] + "金币)", slot.UnLock);
            slot.delete = Btn("Delete", slot.transform, "删除", slot.Delete);
            Btn("Go", slot.transform, "传送", slot.GoSpace);
            // chuanSongs ends up in the order Portal1, Portal2, Portal3.
            game.chuanSongs.Add(slot);
        }

        // The cart panel.
        var cart = Ui("Cart", canvas, typeof(WeapanManager)).GetComponent<WeapanManager>();
        cart.gameObject.SetActive(false);
        Btn("OpenCart", controls, "矿车", cart.ShowPanel);
        Btn("CloseCart", cart.transform, "关闭", () => cart.gameObject.SetActive(false));
        cart.DefaultPlayInfoSprite = Blank("cart");
        var info = Ui("Details", cart.transform, typeof(WeaponPanel)).GetComponent<WeaponPanel>();
        info.titleText = Label("DetailTitle", info.transform);
        info.tileInfoText = Label("DetailValue", info.transform);
        info.iconImage = Img("DetailIcon", info.transform);
        info.infoText = Label("DetailInfo", info.transform);
        info.infoGroup = Ui("Stats", info.transform);
        info.defaultIcon = Blank("frame");
        info.itemGrid = Prefab("StatRow", typeof(PanelGrid)).GetComponent<PanelGrid>();
        info.itemGrid.infoText = Label("Stat", info.itemGrid.transform);
        // Index 0 is a button with no listener, and index 1 is Drop, wired to cart.LostShow.
        // WeaponPanel receives them in this order.
        info.buttons = new[] { Btn("Unused", info.transform, "").GetComponent<Button>(), Btn("Drop", info.transform, "丢弃", cart.LostShow) };
        cart.WeaponPanel = info;
        var list = Ui("HeldOres", cart.transform, typeof(WeaponList)).GetComponent<WeaponList>();
        list.items = new List<WeaponItem>();
        var oreItem = Prefab("OreItem", typeof(WeaponItem)).GetComponent<WeaponItem>();
        oreItem.titleText = Label("OreName", oreItem.transform);
        oreItem.countText = Label("OreCount", oreItem.transform);
        oreItem.iconImage = Img("OreItemIcon", oreItem.transform);
        oreItem.checkedImage = Img("OreChecked", oreItem.transform);
        oreItem.gameObject.AddComponent<Button>().onClick.AddListener(oreItem.OnClick);
        list.itemPrefab = oreItem;
        cart.WeaponList = list;
        var equip = Ui("EquippedParts", cart.transform, typeof(EquipPanel)).GetComponent<EquipPanel>();
        var equipItem = Prefab("PartItem", typeof(EquipItem)).GetComponent<EquipItem>();
        equipItem.titleText = Label("PartName", equipItem.transform);
        equipItem.checkedImage = Img("PartChecked", equipItem.transform);
        equipItem.gameObject.AddComponent<Button>().onClick.AddListener(equipItem.OnClick);
        equip.itemPrefab = equipItem;
        cart.EquipPanel = equip;
        var lost = Ui("DropDialog", cart.transform, typeof(WeaponLost)).GetComponent<WeaponLost>();
        lost.iconImage = Img("DropIcon", lost.transform);
        lost.titleText = Label("DropTitle", lost.transform);
        lost.numberText = Label("DropHeld", lost.transform);
        // The count field sits inside the drop dialog but is stored on the cart, not on
        // WeaponLost.
        cart.LostInputField = Ui("DropCount", lost.transform, typeof(InputField)).GetComponent<InputField>();
        Btn("ConfirmDrop", lost.transform, "确认丢弃", lost.OnLost);
        lost.gameObject.SetActive(false);
        cart.WeaponLost = lost;

        // Enemy bases.
        for (int i = 0; i < 5; i++)
        {
            var build = ScriptableObject.CreateInstance<BuildAllAssets>();
            build.name = build.buildName = "基地" + (i + 1);
            build.build = EnemyBase(i);
            map.allBuildPrb.Add(build);
        }
    }

    /// <summary>A base: a small painted room (walls and a floor), its spawners, and in the first one a chest.</summary>
    static LoneBuild EnemyBase(int index)
    {
        var build = Go("EnemyBase" + (index + 1), prefabs, typeof(LoneBuild)).GetComponent<LoneBuild>();
        var room = Go("Room", build.transform, typeof(Tilemap), typeof(CompositeCollider2D));
        room.tag = "Ground";
        room.layer = LayerMask.NameToLayer("Ground");
        build.localTilemap = room.GetComponent<Tilemap>();
        // One wall tile asset serves the whole room.
        var wall = ScriptableObject.CreateInstance<Tile>();
        wall.sprite = Blank("wall");
        // The floor is row y = -4 from x 0 to 7, and the walls are columns x = 0 and x = 7 from y
        // -3 to 0. That is 16 tiles, with the room open at the top.
        for (int x = 0; x < 8; x++) build.localTilemap.SetTile(new Vector3Int(x, -4, 0), wall);
        for (int y = -3; y <= 0; y++)
        {
            build.localTilemap.SetTile(new Vector3Int(0, y, 0), wall);
            build.localTilemap.SetTile(new Vector3Int(7, y, 0), wall);
        }
        // Each base makes its own bullet and enemy prefabs; no prefab is shared between bases.
        var bullet = BulletPrefab();
        var walker = MasterPrefab<BaseMaster>("Walker", bullet, 200, 1);
        var shooter = MasterPrefab<ShiCheMaster>("Tank", bullet, 300, 0.5f);
        // count is 1 + index / 2 in integer division: bases 1 and 2 get 1, bases 3 and 4 get 2,
        // and base 5 gets 3.
        Spawner(build, new Vector3(2.5f, -2.5f), 1 + index / 2, walker, shooter);
        // Only the first base gets a chest, through a second spawner at local x 5.5. This mirrors
        // the 2.5 spawner across the room's centre at x 4.
        if (index == 0)
        {
            var chest = MasterPrefab<BoxMaster>("Chest", bullet, 100, 0);
            chest.GetComponent<BoxMaster>().awardOre = new List<int> { 1, 1, 2 };
            Spawner(build, new Vector3(5.5f, -2.5f), 1, chest);
        }
        return build;
    }

    static void Spawner(LoneBuild build, Vector3 position, int count, params GameObject[] masters)
    {
        var mather = Go("Spawner", build.transform, typeof(MasterMather)).GetComponent<MasterMather>();
        mather.transform.localPosition = position;
        mather.count = count;
        mather.time = 1;
        // GetComponent<BaseMaster> also finds ShiCheMaster and BoxMaster, since MasterPrefab
        // requires its T to derive from BaseMaster.
        foreach (var master in masters) mather.allMaster.Add(master.GetComponent<BaseMaster>());
        build.masterMathers.Add(mather);
    }

    static GameObject MasterPrefab<T>(string name, BulletItem bullet, double life, float runSpeed) where T : BaseMaster
    {
        var go = Go(name, prefabs, typeof(SpriteRenderer), typeof(T));
        go.tag = "Master";
        // Enemies sit on the Ground layer with the Master tag. They have two boxes: a solid 0.8
        // one and a 0.9 trigger around it.
        go.layer = LayerMask.NameToLayer("Ground");
        var master = go.GetComponent<T>();
        master.spriteRenderer = go.GetComponent<SpriteRenderer>();
        master.rBody = Body(go, RigidbodyType2D.Dynamic);
        Box(go, 0.8f, 0.8f, false);
        Box(go, 0.9f, 0.9f, true);
        master.animator = Animate(go, Clip("Stand", 1, true));
        // Starting life equals maxLife. The walker gets 200 at speed 1, the tank 300 at 0.5, and
        // the chest 100 at 0.
        master.life = master.maxLife = life;
        master.runSpeed = runSpeed;
        master.atkRadius = 4;
        master.followRadius = 6;
        master.fireSpeed = 1;
        master.atk = 5;
        master.bullet = bullet;
        var bar = Ui("LifeBar", go.transform, typeof(Slider));
        master.canvasRectTransform = bar.transform as RectTransform;
        master.slider = bar.GetComponent<Slider>();
        master.lifeInfo = Label("MasterLife", bar.transform);
        // Each enemy type gets its own wreck prefab, named after it, such as WalkerWreck.
        master.diePrb = Go(name + "Wreck", prefabs, typeof(SpriteRenderer), typeof(MasterDiePr));
        // Only ShiCheMaster gets the DiePoint child and a Gun child animated with two clips.
        if (master is ShiCheMaster tank)
        {
            tank.diePoint = Go("DiePoint", go.transform);
            tank.ceAni = Animate(Go("Gun", go.transform), Clip("ce1Stand", 1, true), Clip("Che1", 0.5f, false));
        }
        return go;
    }

    static BulletItem BulletPrefab()
    {
        var go = Go("Bullet", prefabs, typeof(SpriteRenderer), typeof(BulletItem), typeof(LineRenderer));
        // The bullet is a kinematic body with a 0.2 trigger box.
        Body(go, RigidbodyType2D.Kinematic);
        Box(go, 0.2f, 0.2f, true);
        var bullet = go.GetComponent<BulletItem>();
        bullet.speed = 4;
        bullet.lineRenderer = go.GetComponent<LineRenderer>();
        return bullet;
    }
}

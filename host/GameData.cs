// The game's data, as its Unity assets held it: ores, cart parts, shop items and tasks.
using System.Collections.Generic;
using UnityEngine;

static class GameData
{
    /// <summary>
    /// Each call creates fresh asset instances through Ore, so two calls give two separate lists
    /// that share no objects.
    /// </summary>
    public static List<GoodsItemAssets> Ores()
    {
        return new List<GoodsItemAssets>
        {
            Ore(1, "铜矿", "常见的铜矿石，可以换取少量能量。", 100, 5),
            Ore(2, "银矿", "较深处的银矿石，价值更高。", 200, 15),
            Ore(3, "金矿", "深处才有的金矿石，非常值钱。", 400, 40),
        };
    }

    static GoodsItemAssets Ore(int id, string title, string info, int life, int coin)
    {
        var ore = ScriptableObject.CreateInstance<GoodsItemAssets>();
        ore.id = id;
        ore.name = ore.title = title;
        ore.info = info;
        ore.life = life;
        ore.coin = coin;
        ore.sprite = Scenes.Blank(title);
        return ore;
    }

    /// <summary>The five defaults of PlayerData (1 body, 6 fly, 9 foot, 13 head, 18 tail), and a head and a body that cost energy.</summary>
    public static List<CarCompAssets> Parts(System.Func<CarCompAssets.CompType, GameObject> prefab)
    {
        // The stat lines after this list reach the parts by index, so this order matters: index 0
        // is id 14 and index 6 is id 18. Moving an entry would move its stats onto another part.
        var parts = new List<CarCompAssets>
        {
            Part(14, "合金钻头", "head2", CarCompAssets.CompType.Head, 100, prefab),
            Part(13, "基础钻头", "head1", CarCompAssets.CompType.Head, 0, prefab),
            Part(2, "加固车身", "body2", CarCompAssets.CompType.Body, 200, prefab),
            Part(1, "基础车身", "body1", CarCompAssets.CompType.Body, 0, prefab),
            Part(6, "基础推进器", "fly1", CarCompAssets.CompType.Fly, 0, prefab),
            Part(9, "基础轮子", "foot1", CarCompAssets.CompType.Foot, 0, prefab),
            Part(18, "基础油箱", "tail1", CarCompAssets.CompType.Tail, 0, prefab),
        };
        // Only these fields are set here, and every other stat keeps the asset type's default. For
        // example, the id 14 head gets atk 60, against 20 for the id 13 head, and also a decOli of
        // 0.3.
        parts[0].atk = 60; parts[0].decOli = 0.3;
        parts[1].atk = 20;
        parts[2].lifeMax = 200; parts[2].itemMax = 20; parts[2].def = 5;
        parts[3].lifeMax = 140; parts[3].itemMax = 10;
        parts[4].flyForce = 1;
        parts[5].runSpeed = 1;
        parts[6].oliMax = 100; parts[6].decOli = 0.2;
        return parts;
    }

    static CarCompAssets Part(int id, string title, string carName, CarCompAssets.CompType type, int coin, System.Func<CarCompAssets.CompType, GameObject> prefab)
    {
        var part = ScriptableObject.CreateInstance<CarCompAssets>();
        part.id = id;
        part.name = part.title = title;
        part.carName = carName;
        part.type = type;
        part.coin = coin;
        // The factory is called once for each part, and Scenes.PartPrefab builds a new object on
        // each call. The returned object needs a SpriteRenderer, because the next line reads the
        // icon from it and would fail with a null reference without one.
        part.prefab = prefab(type);
        part.icon = part.prefab.GetComponent<SpriteRenderer>().sprite;
        return part;
    }

    /// <summary>Ids as SpItem.Use reads them: 1 portal, 2 bomb, 3 C4, 4 repair, 5 fuel, 6 return.</summary>
    public static List<CenterShopItemAssets> ShopItems()
    {
        // The price sits in goldCoin only. Scenes calls this twice, once for AllSp and once for
        // the gold shop, and each call makes its own instances.
        return new List<CenterShopItemAssets>
        {
            Item(1, "传送门", "在当前位置安置一个传送门。", 5),
            Item(2, "炸弹", "5秒后爆炸，炸开周围的方块。", 3),
            Item(3, "C4", "5秒后爆炸，炸开更大的范围。", 8),
            Item(4, "修理包", "耐久恢复到最大。", 2),
            Item(5, "燃料罐", "油量恢复到最大。", 2),
            Item(6, "回城卷轴", "立即返回地面。", 1),
        };
    }

    static CenterShopItemAssets Item(int id, string title, string info, int goldCoin)
    {
        var item = ScriptableObject.CreateInstance<CenterShopItemAssets>();
        item.id = id;
        item.name = item.title = title;
        item.info = info;
        item.goldCoin = goldCoin;
        item.sprite = Scenes.Blank(title);
        return item;
    }

    public static List<Task> Tasks()
    {
        return new List<Task>
        {
            NewTask("初次探索", "挖到地下深处看看。", "到达深度-5", Task.TaskType.Deep, 50, 5, -5),
            NewTask("收集铜矿", "收集5块铜矿交给基地。", "提交5块铜矿", Task.TaskType.Get, 100, 5, 1, 5),
            NewTask("深入地下", "继续向下挖掘。", "到达深度-30", Task.TaskType.Deep, 200, 10, -30),
        };
    }

    /// <summary>
    /// Unlike ores, parts and shop items, tasks get no id.
    /// </summary>
    static Task NewTask(string title, string info, string taskInfo, Task.TaskType type, int coin, int goldCoin, params int[] number)
    {
        var task = ScriptableObject.CreateInstance<Task>();
        task.name = task.title = title;
        task.info = info;
        task.taskInfo = taskInfo;
        task.taskType = type;
        task.coin = coin;
        task.goldCoin = goldCoin;
        // number takes the figures in the order they were passed. The two Deep tasks hold a single
        // depth (-5 and -30), and the Get task holds {1, 5}.
        task.number = new List<int>(number);
        return task;
    }
}

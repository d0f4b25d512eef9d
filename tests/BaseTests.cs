// The base's panels, bombs, portals, the home base, enemy bases, falling blocks.
using System.Linq;
using UnityEngine;
using Xunit;

public class BaseTests
{
    /// <summary>
    /// Counts only the direct children of the transform, so a row holding objects of its own still
    /// counts as one.
    /// </summary>
    static int Rows(string list) => Program.Find(list).transform.childCount;

    [Fact]
    public void TheOreBagListsTheHoldAndShowsARow()
    {
        var play = Play.NewGame();
        play.Data.ores.Add(new PlayerOreData { id = 1, num = 3 });
        // The shop is not open to the cart at its start point but is at x 27 (see the next test);
        // 0.35 is the height the cart rests at on the surface.
        play.Put(27, 0.35f);
        // The bag is shown, closed, the shop visited and the bag shown again, so the count below
        // is read after the panel has been shown a second time with the shop opened in between.
        play.Do("click OpenOreBag", "click CloseOreBag", "wait 0.1", "click OpenOreShop", "click CloseOreShop", "click OpenOreBag", "wait 0.1");
        Assert.Equal("3", play.Show("Count"));
        play.Do("click OreRow");
        Assert.Equal("铜矿", play.Show("InfoTitle"));
        // Ore id 1 is worth 5 energy a unit; the next test's total for ore id 2 works out at 15 a
        // unit.
        Assert.Equal("能量值：5", play.Show("Value"));
    }

    [Fact]
    public void TheOreShopSellsTheHoldForEnergy()
    {
        var play = Play.NewGame();
        // Null while the cart is at its start; once the cart is put at x 27 the shop opens.
        Assert.Null(play.Show("OpenOreShop"));
        play.Data.ores.Add(new PlayerOreData { id = 2, num = 3 });
        play.Put(27, 0.35f);
        play.Do("wait 0.1", "click OpenOreShop");
        // Three units of ore id 2 total 45, 15 each; selling all takes energy from the starting
        // 500 to 545 and empties the hold.
        Assert.Equal("总能量值：45", play.Show("Total"));
        play.Do("click SellAll");
        Assert.Equal(545, play.Data.coin);
        Assert.Empty(play.Data.ores);
    }

    [Fact]
    public void RefillFillsLifeAndFuelForEnergy()
    {
        var play = Play.NewGame();
        play.Data.life = 140;
        play.Data.oli = 10;
        play.Do("click OpenRefill", "click AddLife", "click AddOli", "wait 0.1");
        // Life 140 to 240 buys 100 points at 2 energy each, leaving 300; filling fuel from 10 to
        // 200 would need 190 times 2, 380, more than 300, so fuel stays at 10 and the tip shows
        // instead.
        Assert.Equal(240, play.Data.life);
        Assert.Equal(10, play.Data.oli);
        Assert.Equal(500 - 100 * 2, play.Data.coin);
        Assert.Equal("能量不够", play.Show("TipText"));
        // With 400 the same fill fits: fuel reaches 200 and 400 minus 380 leaves 20.
        play.Data.coin = 400;
        play.Do("click AddOli");
        Assert.Equal(200, play.Data.oli);
        Assert.Equal(400 - 190 * 2, play.Data.coin);
    }

    [Fact]
    public void TheGoldShopSellsForGoldAfterAConfirm()
    {
        var play = Play.NewGame();
        play.Do("click OpenGoldShop", "wait 0.1");
        // Six goods rows; the first costs 5 gold and the player starts with none, so the confirmed
        // buy below fails with a tip.
        Assert.Equal(6, Rows("Goods"));
        Assert.Equal("金币：5", play.Show("Price"));
        play.Do("click Buy", "wait 0.1");
        Assert.Contains("5金币", play.Show("DialogText"));
        play.Do("click Yes", "wait 0.1");
        Assert.Equal("金币不足", play.Show("TipText"));
        play.Do("click No");
        play.Data.goldCoin = 13;
        // With 13 gold, two buys of the first item at 5 each leave 3, and the item of the second
        // row (Buy#2) then takes those 3, so its price is 3; the dialog is closed after the last
        // confirm.
        play.Do("click Buy", "wait 0.1", "click Yes", "click Buy", "wait 0.1", "click Yes", "wait 0.1", "click Buy#2", "wait 0.1", "click Yes", "wait 0.1");
        Assert.Equal(2, play.Data.sps.Single(sp => sp.id == 1).num);
        Assert.Equal(1, play.Data.sps.Single(sp => sp.id == 2).num);
        Assert.Equal(0, play.Data.goldCoin);
        Assert.Null(play.Show("DialogText"));
    }

    [Fact]
    public void UsingAnItemAppliesItAndDropsTheCount()
    {
        var play = Play.NewGame();
        play.Data.sps.Add(new PlayerSpData { id = 4, num = 1 });
        play.Data.sps.Add(new PlayerSpData { id = 5, num = 2 });
        play.Data.life = 10;
        play.Data.oli = 10;
        play.Do("click OpenItemBag", "wait 0.1");
        // No Use button until a row is picked.
        Assert.Null(play.Show("Use"));
        // The second row is item id 5: using it fills fuel to 200 and leaves life at 10.
        play.Do("click ItemRow#2", "click Use", "wait 0.1");
        Assert.Equal(200, play.Data.oli);
        Assert.Equal(10, play.Data.life);
        // The first row, item id 4 with a count of 1, restores life to 240 and its row goes; the
        // one row left is id 5, its count down from 2 to 1.
        play.Do("click ItemRow", "click Use", "wait 0.1");
        Assert.Equal(240, play.Data.life);
        Assert.Equal(1, Rows("Items"));
        Assert.Equal("燃料罐", play.Show("ItemTitle"));
        Assert.Equal("1", play.Show("ItemCount"));
    }

    [Fact]
    public void BombsBlastTheirCellsTheCartAndEachEnemyOnce()
    {
        var play = Play.NewGame();
        var ground = MapManger.Instance.tilemap;
        // Life starts at 1000 so the cart outlives the blast it stands over, and the cell under
        // the start point is given 400 life of its own.
        play.Data.life = 1000;
        ((TileItem)ground.GetTile(new Vector3Int(20, -1, 0))).itemAssets.life = 400;
        play.Data.sps.Add(new PlayerSpData { id = 2, num = 1 });
        // The bomb is item id 2, used at the cart's starting x of 20; the checks come 5.1 seconds
        // later.
        play.Do("click OpenItemBag", "wait 0.1", "click ItemRow", "click Use", "wait 5.1");
        // The cell under the bomb goes and its left neighbour stays, and the cart loses 400 of its
        // 1000 life.
        Assert.Null(ground.GetTile(new Vector3Int(20, -1, 0)));
        Assert.NotNull(ground.GetTile(new Vector3Int(19, -1, 0)));
        Assert.Equal(600, play.Data.life);

        play.Put(10.5f, 0.35f);
        play.Do("wait 0.1");
        var walker = MapManger.Instance.allBuildPrb[0].build.masterMathers[0].allMaster[0];
        // A copy of the first base's first enemy, made at x 11.5 beside the cart at 10.5, with
        // 3000 life and no speed so it stays where the bomb goes off.
        var enemy = Object.Instantiate(walker, new Vector3(11.5f, 0.5f), Quaternion.identity);
        enemy.maxLife = 3000;
        enemy.runSpeed = 0;
        play.Data.sps.Add(new PlayerSpData { id = 3, num = 1 });
        // Closing and reopening the bag lists the newly added item id 3, which is then used at x
        // 10.5.
        play.Do("click CloseItemBag", "click OpenItemBag", "wait 0.1", "click ItemRow", "click Use");
        // The cart is moved to x 30 before the blast, away from it.
        play.Put(30, 0.35f);
        play.Do("wait 5.2");
        Assert.Null(ground.GetTile(new Vector3Int(11, -2, 0)));
        Assert.NotNull(ground.GetTile(new Vector3Int(12, -2, 0)));
        // 3000 down to 2000 is a single loss of 1000 from this bomb.
        Assert.Equal(2000, enemy.life);
    }

    [Fact]
    public void PortalsAreUnlockedPlacedUsedAndDeleted()
    {
        var play = Play.NewGame();
        play.Data.goldCoin = 10;
        play.Data.sps.Add(new PlayerSpData { id = 1, num = 2 });
        play.Put(25.5f, 0.35f);
        play.Do("click OpenItemBag", "wait 0.1", "click ItemRow", "click Use", "wait 0.1");
        // With maxDeep still at its start there is no place for a portal, so using item id 1 gives
        // this tip and the portal list button is absent.
        Assert.Equal("没有可用传送门位置", play.Show("TipText"));
        Assert.Null(play.Show("DoorBackBtn"));
        play.Data.maxDeep = -20;
        // A deepest point of -20 and a fresh InitDoor make portal places available, and the list
        // button shows at x 13.
        GameManager.Instance.InitDoor();
        play.Put(13, 0.35f);
        play.Do("click CloseItemBag", "wait 0.1", "click DoorBackBtn");
        Assert.Equal("未解锁", play.Show("PortalDepth"));
        // Unlocking the second slot (UnLock#2) sets that slot's status while the shown depth still
        // reads locked for the first; unlocking the first then leaves 3 of the 10 gold, 7 for the
        // two.
        play.Do("click UnLock#2");
        Assert.Equal(ChuanSongUiItem.Status.UnUsed, GameManager.Instance.chuanSongs[1].data.status);
        Assert.Equal("未解锁", play.Show("PortalDepth"));
        play.Do("click UnLock");
        Assert.Equal(3, play.Data.goldCoin);
        Assert.Equal("未使用", play.Show("PortalDepth"));
        play.Do("click ClosePortals");
        play.Put(25.5f, 0.35f);
        // The portal item, used at x 25.5, fills the first slot, whose depth label reads 0 at the
        // surface.
        play.Do("click OpenItemBag", "wait 0.1", "click ItemRow", "click Use", "click CloseItemBag");
        Assert.Equal("深度：0", GameManager.Instance.chuanSongs[0].deep.text);
        play.Put(13, 0.35f);
        // Go from x 13 takes the cart, within 4 seconds, to x 25.5, where the portal was placed.
        play.Do("wait 0.1", "click DoorBackBtn", "click Go", "wait 4");
        Assert.Equal(25.5f, play.Player.transform.position.x);
        play.Player.Init(false);
        // Delete returns the slot to unused, and 0.1 seconds later no Door object is left.
        play.Do("click Delete");
        Assert.Equal("未使用", play.Show("PortalDepth"));
        play.Do("wait 0.1");
        Assert.Null(Program.Find("Door"));
        // Return, after a second, puts the cart at x 14.5.
        play.Do("click Return", "wait 1");
        Assert.Equal(14.5f, play.Player.transform.position.x);
    }

    [Fact]
    public void PartsAreListedUnlockedEquippedAndUpgraded()
    {
        var play = Play.NewGame();
        play.Do("click OpenParts", "wait 0.1");
        // Seven parts are listed; the first title shows a cost of 100 energy, which the unlock
        // below confirms.
        Assert.Equal(7, Rows("PartList"));
        Assert.Equal("合金钻头(能源:100)", play.Show("PartTitle"));
        play.Do("click OwnedParts", "wait 0.1");
        // Five owned parts, the same count the new cart starts with in the start test.
        Assert.Equal(5, Program.Find("OwnedPartsTab").GetComponentsInChildren<TabCompItem>().Length);
        play.Data.coin = 50;
        // Use#1 equips part 13, then the unlock with 50 energy fails against the 100 cost and the
        // tip shows.
        play.Do("click HeadParts", "wait 0.1", "click Use#1", "wait 0.1", "click UnLock", "wait 0.1");
        Assert.Equal(13, play.Data.headCompId);
        Assert.Equal("能量不够", play.Show("TipText"));
        play.Data.coin = 500;
        // With 500 the unlock costs 100, Use equips part 14, and attack becomes 60.
        play.Do("click UnLock", "wait 0.1", "click Use", "wait 0.1");
        Assert.Equal(400, play.Data.coin);
        Assert.Equal(14, play.Data.headCompId);
        Assert.Equal(60, play.Data.GetAtk());
        play.Do("click Up", "wait 0.1");
        // Level 2 costs 25, so confirming drops energy from 400 to 375.
        Assert.Equal("升至[2]级需要25能量", play.Show("DialogText"));
        play.Do("click Yes", "wait 0.1");
        Assert.Equal(375, play.Data.coin);
        Assert.Equal("合金钻头(Level:2)", play.Show("PartTitle"));
    }

    [Fact]
    public void TheCartPanelShowsStatsOresAndDrops()
    {
        var play = Play.NewGame();
        play.Data.ores.Add(new PlayerOreData { id = 1, num = 3 });
        // Head part head1 at level 4, read back below in the part's details.
        play.Data.GetCarCompByName("head1").level = 4;
        play.Do("click OpenCart", "wait 0.1");
        Assert.Equal("基本属性", play.Show("DetailTitle"));
        Assert.Equal("飞行:1", play.Show("Stat"));
        play.Do("click OreItem", "wait 0.1", "click Drop");
        Assert.Equal("铜矿(3)", play.Show("DetailTitle"));
        Assert.Equal("数量:3", play.Show("DropHeld"));
        // Typed drop counts are held to 1 up to the 3 held: 9 reads back 3 and 0 reads back 1;
        // dropping 2 then leaves 1.
        play.Do("type DropCount 9");
        Assert.Equal("3", play.Show("DropCount"));
        play.Do("type DropCount 0");
        Assert.Equal("1", play.Show("DropCount"));
        play.Do("type DropCount 2", "click ConfirmDrop");
        Assert.Equal(1, play.Data.GetOreById(1).num);
        play.Do("click PartItem", "wait 0.1");
        // Level 4 of the basic drill shows damage +20.
        Assert.Equal("基础钻头 Lv.4", play.Show("DetailTitle"));
        Assert.Equal("伤害+20", play.Show("Stat"));
    }

    [Fact]
    public void TasksShowProgressAndPayWhenSubmitted()
    {
        var play = Play.NewGame();
        play.Do("click OpenTasks", "wait 0.1");
        // The first task's target is -5 deep and progress starts at 0; Submit is hidden until it
        // is met.
        Assert.Equal("进度：0/-5", play.Show("TaskProgress"));
        Assert.Equal("未完成", play.Show("TaskStatus"));
        Assert.Null(play.Show("Submit"));
        play.Data.maxDeep = -6;
        // maxDeep -6 passes -5; the panel is reopened so it reads the new depth, and submitting
        // pays 50 energy and 5 gold.
        play.Do("click CloseTasks", "click OpenTasks", "click Submit", "wait 0.1");
        Assert.Equal(550, play.Data.coin);
        Assert.Equal(5, play.Data.goldCoin);
        // Two tasks are listed afterwards and the one shown reads 0/5.
        Assert.Equal(2, Rows("TaskList"));
        Assert.Equal("进度：0/5", play.Show("TaskProgress"));
    }

    [Fact]
    public void TheHomeBaseRefillsAndBulletsHurtIt()
    {
        var play = Play.NewGame();
        play.Data.hartLife = 50;
        // In one second at home the base goes from 50 to 60 life and energy from 500 to 520.
        play.Do("wait 1");
        Assert.Equal(60, play.Data.hartLife);
        Assert.Equal(520, play.Data.coin);
        // Kinematic so the cart hangs at (30, -5.5) without falling while the base is shot.
        play.Player.rBody.bodyType = RigidbodyType2D.Kinematic;
        play.Put(30, -5.5f);
        var bullet = MapManger.Instance.allBuildPrb[0].build.masterMathers[0].allMaster[0].bullet;
        // A bullet of attack 5 aimed at the base takes it from 60 to 55 and brings up the warning.
        Shoot(bullet, 5);
        play.Do("wait 1");
        Assert.Equal(55, play.Data.hartLife);
        Assert.Equal("基地正在遭受攻击，请立即返回！", play.Show("WarningText"));
        // A hit of 5 against 3 life left destroys the base, and the player's life goes to 0 with
        // it.
        play.Data.hartLife = 3;
        Shoot(bullet, 5);
        play.Do("wait 1");
        Assert.Equal(0, play.Data.life);
    }

    /// <summary>
    /// Copies the enemy bullet at (23, 1), aims it at the home base's hart and gives it the passed
    /// attack.
    /// </summary>
    static void Shoot(BulletItem prefab, float atk)
    {
        var bullet = Object.Instantiate(prefab, new Vector3(23, 1), Quaternion.identity);
        bullet.muBiao = HartBuild.Instance.hart;
        bullet.atk = atk;
    }

    [Fact]
    public void AnEnemyBaseSpawnsItsEnemiesOnceAndTheyFight()
    {
        var play = Play.NewGame();
        play.Player.rBody.bodyType = RigidbodyType2D.Kinematic;
        play.Put(20, -52);
        play.Do("wait 2");
        // Hung at (20, -52) without falling, the cart brings an enemy base into play within 2
        // seconds; First takes the first active object carrying a LoneBuild and throws if there is
        // none.
        var build = Engine.Hierarchy().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<LoneBuild>()).First(b => b != null);
        Assert.True(build.data.isInit);
        play.Do("wait 2");
        // Two seconds later the base holds two enemies, one of them the single BoxMaster.
        var enemies = build.GetComponentsInChildren<BaseMaster>();
        Assert.Equal(2, enemies.Length);
        var chest = enemies.OfType<BoxMaster>().Single();
        // Put 3.5 right of and 2.6 below the base, the cart takes damage within 3 seconds.
        play.Put(build.transform.position.x + 3.5f, build.transform.position.y - 2.6f);
        play.Do("wait 3");
        Assert.True(play.Data.life < 240);
        // After the chest is hit for 1000 and 5 seconds pass, the base's flags read true then
        // false and three ore pieces lie within 1.5 of the chest's spot.
        chest.BeAtk(1000);
        play.Do("wait 5");
        Assert.Equal(new[] { true, false }, build.data.masters.ToArray());
        Assert.Equal(3, OreNear(chest.transform.position));
    }

    /// <summary>
    /// Counts ore objects within 1.5 of the point, measured in x and y only since both positions
    /// are turned into Vector2.
    /// </summary>
    static int OreNear(Vector3 position) => Engine.Hierarchy().Count(go => go.GetComponent<OreController>() != null
        && Vector2.Distance(go.transform.position, position) < 1.5f);

    [Fact]
    public void FallingBlocksFollowTheirCellAndRyanHurtsEachSecond()
    {
        var play = Play.NewGame();
        var ground = MapManger.Instance.tilemap;
        // Both cells under (25, 0) are emptied, and a falling block is made in the upper one, cell
        // (25, -1).
        ground.SetTile(new Vector3Int(25, -1, 0), null);
        ground.SetTile(new Vector3Int(25, -2, 0), null);
        var ryan = Object.Instantiate(MapManger.Instance.ryan, new Vector3(25.5f, -0.5f), Quaternion.identity);
        play.Do("wait 1");
        // With 40 cells a row in the group's list, index 65 is column 25 one row below index 25;
        // after a second index 65 has oreId -1 and holds the block, while index 25 reads 0.
        var cells = MapManger.Instance.LoadedMapItemAssets[1].tileItems;
        Assert.Equal(-1, cells[40 + 25].oreId);
        Assert.Equal(0, cells[25].oreId);
        Assert.Equal(ryan, cells[40 + 25].ryan);
        // A second block above the cart at x 30.5; after 2.6 seconds life is down 60, which fits
        // 20 a hit at entry, 1 s and 2 s.
        Object.Instantiate(MapManger.Instance.ryan, new Vector3(30.5f, 1.5f), Quaternion.identity);
        play.Put(30.5f, 0.35f);
        play.Do("wait 2.6");
        Assert.Equal(240 - 60, play.Data.life);
        // Out and back in within the second: the new entry's loop is the only one left.
        play.Put(32.5f, 0.35f);
        play.Do("wait 0.1");
        play.Put(30.5f, 0.35f);
        play.Do("wait 1.5");
        // 1.5 seconds after coming back cost 40 more, two hits at that rate.
        Assert.Equal(240 - 60 - 40, play.Data.life);
    }
}

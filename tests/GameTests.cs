// The cart, the map, the status bar, ads, the menu, camera, joysticks.
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void StartBuildsTheCartFadesInAndDropsIt()
    {
        var play = new Play();
        // A bare Play with NewGame clicked, so the start sequence itself is observed.
        play.Do("click NewGame", "wait 2.5");
        Assert.NotNull(play.Show("ChatText"));
        // For the first 2.5 seconds the chat text shows and the cart is kinematic.
        Assert.Equal(RigidbodyType2D.Kinematic, play.Player.rBody.bodyType);
        Assert.Equal("HeadPart", play.Player.Head.transform.GetChild(0).gameObject.name);
        // The new cart starts with five parts.
        Assert.Equal(5, play.Data.PlayerCarComp.Count);
        play.Do("wait 4");
        Assert.Equal(RigidbodyType2D.Dynamic, play.Player.rBody.bodyType);
        // Four seconds on it is dynamic and rests on the surface at y 0.35, the height the other
        // tests put it at.
        Assert.InRange(play.Player.transform.position.y, 0.34f, 0.36f);
    }

    [Fact]
    public void LeavingSavesThePlayerTheMapAndTheBases()
    {
        var first = Play.NewGame();
        // Half a second of full right, then 0.2 seconds with the stick released so the cart
        // settles before its x is read.
        first.Do("stick 1 0", "wait 0.5", "stick 0 0", "wait 0.2");
        var x = first.Player.transform.position.x;
        first.Do("quit");
        // The position is saved as text in the "(x, y, z)" form.
        Assert.Contains("\"space\":\"(", File.ReadAllText(first.SaveFile("Player_data")));
        Assert.True(File.Exists(first.SaveFile("Maps_mapto1")));
        Assert.True(File.Exists(first.SaveFile("Map_Builds")));
        // A second Play on the same folder reads back those save files.
        var play = new Play(first.folder);
        // A device whose numbers take a decimal comma reads the saved "(x, y, z)" the same.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { play.Do("click Continue", "wait 6"); }
        finally { CultureInfo.CurrentCulture = culture; }
        // The saved one-decimal text is off by at most 0.05, inside the 0.06 allowed.
        Assert.InRange(play.Player.transform.position.x, x - 0.06f, x + 0.06f);
        // Saved with one decimal, the cart comes back 0.05 inside the ground and stands on it again.
        Assert.InRange(play.Player.transform.position.y, 0.34f, 0.36f);
        Assert.Equal("1", play.Show("Depth"));
    }

    [Fact]
    public void MapGroupsLoadAroundTheCartAndComeBackAsLeft()
    {
        var play = Play.NewGame();
        var ground = MapManger.Instance.tilemap;
        // Before any move, cell (10, -10) is loaded.
        Assert.NotNull(ground.GetTile(new Vector3Int(10, -10, 0)));
        play.Put(5.5f, 0.35f);
        // Digging down at x 5.5 clears cell (5, -1).
        play.Do("stick 0 -1", "down Dig", "wait 0.3", "up Dig", "stick 0 0");
        Assert.Null(ground.GetTile(new Vector3Int(5, -1, 0)));
        play.Player.rBody.bodyType = RigidbodyType2D.Kinematic;
        play.Put(20, -35.5f);
        play.Do("wait 1");
        // At (20, -35.5) groups 3, 4 and 5 are loaded and group 1 has been written to its save
        // file; its cells are gone from the tilemap while (10, -45) is present.
        Assert.Equal(new[] { 3, 4, 5 }, new System.Collections.Generic.List<int>(MapManger.Instance.LoadedMapItemAssets.Keys).ToArray());
        Assert.True(File.Exists(play.SaveFile("Maps_mapto1")));
        Assert.Null(ground.GetTile(new Vector3Int(10, -1, 0)));
        Assert.NotNull(ground.GetTile(new Vector3Int(10, -45, 0)));
        // Back at the surface group 1 loads again: (10, -1) is back and the dug (5, -1) stays
        // empty.
        play.Put(20, 1);
        play.Do("wait 1");
        Assert.NotNull(ground.GetTile(new Vector3Int(10, -1, 0)));
        Assert.Null(ground.GetTile(new Vector3Int(5, -1, 0)));
    }

    [Fact]
    public void TheStickDrivesAndTurnsTheCartBurningFuelInsideTheWorld()
    {
        var play = Play.NewGame();
        var fuel = play.Data.oli;
        // From x 20, one second of full right ends between 25.5 and 26.5 and burns some fuel.
        play.Do("stick 1 0", "wait 1");
        Assert.InRange(play.Player.transform.position.x, 25.5f, 26.5f);
        Assert.True(play.Data.oli < fuel);
        play.Do("stick -1 0", "wait 0.1", "stick 0 0");
        // A moment of left stick turns the cart to face left, with a scale x of -1.
        Assert.Equal(-1, play.Player.transform.localScale.x);
        // Pushed right from x 39 for a second, the cart stops between 39.3 and 39.62, short of x
        // 40.
        play.Put(39, 0.35f);
        play.Do("stick 1 0", "wait 1", "stick 0 0");
        Assert.InRange(play.Player.transform.position.x, 39.3f, 39.62f);
    }

    [Fact]
    public void AnEmptyTankCostsLife()
    {
        var play = Play.NewGame();
        play.Data.oli = 0;
        // With no fuel, driving costs life instead and fuel does not go below 0.
        play.Do("stick 1 0", "wait 0.5", "stick 0 0");
        Assert.True(play.Data.life < 240);
        Assert.Equal(0, play.Data.oli);
    }

    [Fact]
    public void HoldingFlyLiftsTheCart()
    {
        var play = Play.NewGame();
        // Two seconds of Fly lift the cart above y 2; three seconds after release it is back at
        // rest height.
        play.Do("down Fly", "wait 2");
        Assert.True(play.Player.transform.position.y > 2);
        play.Do("up Fly", "wait 3");
        Assert.InRange(play.Player.transform.position.y, 0.34f, 0.36f);
    }

    [Fact]
    public void LandingFastCostsLife()
    {
        var play = Play.NewGame();
        Assert.Equal(240, play.Data.life);
        play.Put(20, 3);
        // Dropped from y 3 at 20 units a second downward, the landing costs at least 50 of the 240
        // life.
        play.Player.rBody.velocity = new Vector2(0, -20);
        play.Do("wait 0.5");
        Assert.True(play.Data.life <= 190);
    }

    [Fact]
    public void DiggingTakesTilesAndKeepsTheDeepest()
    {
        var play = Play.NewGame();
        play.Put(10.5f, 0.35f);
        // Two seconds of digging down at x 10.5 clear cell (10, -1) and set maxDeep below 0;
        // moving back up to y 1 leaves it below 0, as the deepest reached.
        play.Do("stick 0 -1", "down Dig", "wait 2", "up Dig", "stick 0 0");
        Assert.Null(MapManger.Instance.tilemap.GetTile(new Vector3Int(10, -1, 0)));
        Assert.True(play.Data.maxDeep < 0);
        play.Player.rBody.bodyType = RigidbodyType2D.Kinematic;
        play.Put(20, 1);
        play.Do("wait 0.1");
        Assert.True(play.Data.maxDeep < 0);
    }

    [Fact]
    public void DrivingIntoOrePicksItUpUntilTheHoldIsFull()
    {
        var play = Play.NewGame();
        var ore = OreData.Instance.GetOreById(1);
        // An ore of id 1 at (22, 0.5), in the path of the cart driving right from x 20, is picked
        // up and +1 shows.
        ore.transform.position = new Vector3(22, 0.5f);
        play.Do("stick 1 0", "wait 0.5", "stick 0 0");
        Assert.Equal(1, play.Data.GetOreById(1).num);
        Assert.Equal("+1", play.Show("Amount"));
        // 20 units fill the hold (shown as 4/20 in the status test), so an ore of id 2 at the
        // cart's x is refused with the bag-full tip, not added, and parked at (99, 99); Vector3 ==
        // allows a 1e-5 difference.
        play.Data.GetOreById(1).num = 20;
        ore = OreData.Instance.GetOreById(2);
        ore.transform.position = new Vector3(play.Player.transform.position.x, 0.5f);
        play.Do("wait 0.1");
        Assert.Equal("背包已满！", play.Show("TipText"));
        Assert.Null(play.Data.GetOreById(2));
        Assert.Equal(new Vector3(99, 99), ore.transform.position);
    }

    [Fact]
    public void OreOfANewGroupWaitsOffScreen()
    {
        var play = Play.NewGame();
        play.Put(0.6f, 0.35f);
        // Held at x 0.6 for half a second, the cart collects nothing.
        play.Do("wait 0.5");
        Assert.Empty(play.Data.ores);
    }

    [Fact]
    public void TheStatusBarShowsThePlayer()
    {
        var play = Play.NewGame();
        play.Put(30, 0.35f);
        play.Do("wait 0.1");
        play.Data.coin = 12;
        play.Data.goldCoin = 3;
        play.Data.hartLife = 40;
        play.Data.ores.Add(new PlayerOreData { id = 1, num = 4 });
        // The values are changed first, then 0.1 seconds pass so the bar shows them.
        play.Do("wait 0.1");
        // Depth reads 1 at the surface.
        Assert.Equal("1", play.Show("Depth"));
        Assert.Equal("240/240", play.Show("Life"));
        Assert.Equal("12", play.Show("Energy"));
        Assert.Equal("3", play.Show("Gold"));
        Assert.Equal("4/20", play.Show("Hold"));
        Assert.Equal("40/100", play.Show("BaseLife"));
        // Fuel is a float; its text starts with the whole part, as the int cast cuts it, then
        // /200.
        Assert.StartsWith(((int)play.Data.oli) + "/200", play.Show("Fuel"));
    }

    [Fact]
    public void DeathOpensGameOverAndResetEmptiesTheHold()
    {
        var play = Play.NewGame();
        // A change of -10 shows as -10 in the Amount text.
        play.Player.SetLife(-10);
        Assert.Equal("-10", play.Show("Amount"));
        play.Data.ores.Add(new PlayerOreData { id = 1, num = 4 });
        play.Data.hartLife = 0;
        play.Put(30, 0.35f);
        // With the base at 0 life and the cart at x 30, a change of -1000 takes life to 0 and
        // opens game over within 1.2 seconds.
        play.Player.SetLife(-1000);
        play.Do("wait 1.2");
        Assert.Equal(0, play.Data.life);
        Assert.NotNull(play.Show("GameOverText"));
        // Reset empties the hold, puts the cart at (20, 1), refills the base to 100 and adds 2000
        // to the 500 energy.
        play.Do("click Reset");
        Assert.Empty(play.Data.ores);
        Assert.Equal(new Vector3(20, 1), play.Player.transform.position);
        Assert.Equal(100, play.Data.hartLife);
        Assert.Equal(500 + 2000, play.Data.coin);
        Assert.Null(play.Show("GameOverText"));
    }

    [Fact]
    public void ReviveRefillsAndKeepsTheHold()
    {
        var play = Play.NewGame();
        play.Data.ores.Add(new PlayerOreData { id = 1, num = 4 });
        play.Player.SetLife(-1000);
        // Revive refills life to 240 and fuel to 200 and keeps the four ore.
        play.Do("wait 1.2", "click Revive");
        Assert.Equal(240, play.Data.life);
        Assert.Equal(200, play.Data.oli);
        Assert.Equal(4, play.Data.GetOreById(1).num);
    }

    [Fact]
    public void TheGoldAdPaysOnceInFourMinutes()
    {
        var play = Play.NewGame();
        Assert.Equal("准备好了", play.Show("AdLabel"));
        // The ad is ready at first; taken after a trip through the title and a new game, it pays 5
        // gold and 0.1 seconds later shows 3:59 of a four-minute wait.
        play.Do("click OpenMenu", "click Title", "wait 3", "click NewGame", "wait 6", "click Ad", "wait 0.1");
        Assert.Equal(5, play.Data.goldCoin);
        Assert.Equal("3:59", play.Show("AdLabel"));
        // A second click during the wait pays nothing.
        play.Do("click Ad");
        Assert.Equal(5, play.Data.goldCoin);
    }

    [Fact]
    public void TheMenuPausesAndTheSoundChoiceIsKept()
    {
        var play = Play.NewGame();
        // With the menu open time is stopped, so half a second of right stick leaves the cart at x
        // 20.
        play.Do("click OpenMenu", "stick 1 0", "wait 0.5");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(20, play.Player.transform.position.x);
        Assert.Equal("关闭音效", play.Show("Audio"));
        // The audio button's label flips after a click.
        play.Do("click Audio", "wait 0.1");
        Assert.Equal("开启音效", play.Show("Audio"));
        play.Do("click Resume", "stick 0 0");
        Assert.Equal(1, Time.timeScale);
        // The sound choice outlives a quit and a reload from the same folder.
        play.Do("quit");
        new Play(play.folder).Do("click Continue", "wait 3");
        Assert.False(AudioManager.Instance.playAudio);
    }

    [Fact]
    public void TheCameraAndBackgroundsFollowTheCart()
    {
        var play = Play.NewGame();
        play.Player.rBody.bodyType = RigidbodyType2D.Kinematic;
        // With the cart at (12, -30.5), the camera and both backgrounds sit at (20, -40), not on
        // the cart's own spot.
        play.Put(12, -30.5f);
        play.Do("wait 0.1");
        Assert.Equal("Player at (12.0, -30.5, 0.0)", play.Do("where Player").Trim());
        Assert.Equal("Main Camera at (20.0, -40.0, 0.0)", play.Do("where Main Camera").Trim());
        Assert.Equal("Background at (20.0, -40.0, 0.0)", play.Do("where Background").Trim());
        Assert.Equal("GroundBackground at (20.0, -40.0, 0.0)", play.Do("where GroundBackground").Trim());
    }

    [Fact]
    public void JoysticksFollowTheirRules()
    {
        var play = Play.NewGame();
        // The main scene's joystick is a DynamicJoystick; a diagonal of 1, 1 gives a horizontal of
        // 0.707, one over the square root of 2, and puts its background at (14.6, 14.6).
        var dynamic = (DynamicJoystick)play.Player.joystick;
        play.Do("stick 1 1");
        Assert.Equal(0.707f, dynamic.Horizontal, 3);
        Assert.Equal("JoystickBackground at (14.6, 14.6, 0.0)", play.Do("where JoystickBackground").Trim());
        // Released, it reads 0 and hides its background.
        play.Do("stick 0 0");
        Assert.Equal(0, dynamic.Horizontal);
        Assert.False(dynamic.background.gameObject.activeSelf);

        // A second scene with one joystick of each kind; the floating one's background can't be
        // found until the stick is used.
        var example = new Play(scene: "joysticks");
        Assert.Equal("no object FloatingJoystickBackground", example.Do("where FloatingJoystickBackground").Trim());
        // After a second of input the floating background is at (500, 150), the fixed one at (150,
        // 150), and the ball, driven by the variable one, has moved in x and z to (3.6, 0, 3.6).
        example.Do("stick 1 0 FloatingJoystick", "stick 1 0 FixedJoystick", "stick 1 1 VariableJoystick", "wait 1");
        Assert.Equal("FloatingJoystickBackground at (500.0, 150.0, 0.0)", example.Do("where FloatingJoystickBackground").Trim());
        Assert.Equal("FixedJoystickBackground at (150.0, 150.0, 0.0)", example.Do("where FixedJoystickBackground").Trim());
        Assert.Equal("Ball at (3.6, 0.0, 3.6)", example.Do("where Ball").Trim());
        // Releasing the floating joystick makes its background unfindable again.
        example.Do("stick 0 0 FloatingJoystick");
        Assert.Equal("no object FloatingJoystickBackground", example.Do("where FloatingJoystickBackground").Trim());
    }
}

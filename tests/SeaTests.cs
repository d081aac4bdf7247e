/*
 * xUnit tests that run the Sea scene frame by frame through Engine.Step and check wind, sails,
 * steering, collisions, cannon cores, the port shop, gulls and water. Every test begins with
 * Scene.Load, directly or through CalmSea, so it starts from cleared statics and saved values.
 * Tests then poke state directly, such as static wind vectors, transforms, fake touches and button
 * objects, and assert on fields, components and colours. Sounds are checked by capturing printed
 * lines with Scene.Output and counting them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SeaTests
{
    /// <summary>
    /// Both properties look the Ship object up again on each access.
    /// </summary>
    static ShipPlayer Ship => Scene.Get<ShipPlayer>("Ship");
    static Rigidbody Body => Scene.Get<Rigidbody>("Ship");

    /// <summary>The sea after its scene's core has hit, so that nothing else is under way.</summary>
    static void CalmSea()
    {
        Scene.Load("Sea");
        // Sixty steps are enough for the scene's own core to hit;
        // ACoreTakesFiveTimesItsDamageOffHealthWithOneSound sees it gone after 60.
        Engine.Step(60);
    }

    /// <summary>
    /// Builds a named "TestCore" that tests can find or check for removal. It gets the given tag
    /// ("PCore" or "ECore" below), a sphere collider, an Attacked whose ExplosionSmall is a bare
    /// object, and damage d.
    /// </summary>
    static GameObject Core(string tag, Vector3 position, float d)
    {
        var core = new GameObject("TestCore") { tag = tag };
        core.transform.position = position;
        core.AddComponent<SphereCollider>();
        core.AddComponent<Attacked>().ExplosionSmall = new GameObject("Boom");
        core.AddComponent<CoreBih>().SetDamage(d);
        return core;
    }

    [Fact]
    public void TheFirstWindBlowsFromBehindTheCameraThenEasesToNewWinds()
    {
        Scene.Load("Sea");
        Engine.Step();
        var first = WindContorller.vectWind;
        Assert.Equal(0f, first.x, 3);
        // The first wind has x 0 and y = -sin 75°, about -0.966.
        Assert.Equal(-Mathf.Sin(75 * Mathf.Deg2Rad), first.y, 3);
        Engine.Step(490);
        // For the next 490 steps the wind must not change at all.
        Assert.Equal(0f, (WindContorller.vectWind - first).magnitude);
        Vector2 last = first;
        for (int i = 0; i < 1500; i++)
        {
            Engine.Step();
            // After that it must drift less than 0.01 per step, yet end more than 0.05 from the
            // start.
            Assert.True((WindContorller.vectWind - last).magnitude < 0.01f);
            last = WindContorller.vectWind;
        }
        Assert.True((last - first).magnitude > 0.05f);
    }

    [Fact]
    public void TheIndicatorReadsTheWindAgainstTheHeading()
    {
        Scene.Load("Sea");
        Engine.Step(2);
        Assert.Equal(1f, WindDetector.windK, 3);
        Assert.Equal(new Color(1, 1, 1), Scene.Get<SpriteRenderer>("sprWindBack").color);

        WindContorller.vectWind = new Vector2(1, 1).normalized;
        Engine.Step();
        // A diagonal wind against the starting heading gives windK 0.25.
        Assert.Equal(0.25f, WindDetector.windK, 3);
        Assert.True(Mathf.Abs(Vector3.Dot(Scene.Obj("tFlag").transform.up, new Vector3(1, 0, 1).normalized)) > 0.999f);
        Assert.Equal(270f, Scene.Obj("tFlag").transform.eulerAngles.x, 1);
        Assert.Equal(new Color(1, 1, 1), Scene.Get<SpriteRenderer>("sprWindBack").color);

        // A 14° yaw turns the back sprite almost transparent with no green; 45° makes it opaque
        // red.
        Ship.transform.rotation = Quaternion.Euler(0, 14, 0);
        Engine.Step();
        var back = Scene.Get<SpriteRenderer>("sprWindBack").color;
        Assert.True(back.g == 0 && back.a < 0.1f);
        Ship.transform.rotation = Quaternion.Euler(0, 45, 0);
        Engine.Step();
        Assert.Equal(new Color(1, 0, 0, 1), Scene.Get<SpriteRenderer>("sprWindBack").color);
    }

    [Fact]
    public void ArrowsRunInAndRestartFarOutOneByOne()
    {
        Scene.Load("Sea");
        Engine.Step(57);
        var arrow = Scene.Obj("Arrow0").transform;
        Assert.Equal(60f, arrow.localPosition.z);
        Assert.Equal(0.07f, arrow.GetComponent<SpriteRenderer>().color.a, 3);
        Engine.Step(5);
        // Five steps move the arrow from 60 to 59.25 and its alpha from 0.07 to 0.42, i.e. 0.15
        // units and 0.07 alpha per step.
        Assert.Equal(59.25f, arrow.localPosition.z, 3);
        Assert.Equal(0.42f, arrow.GetComponent<SpriteRenderer>().color.a, 3);
        Engine.Step(52);
        // The next arrow only restarts at 60 after 52 further steps.
        Assert.Equal(60f, Scene.Obj("Arrow1").transform.localPosition.z);
    }

    [Fact]
    public void SailsOpenAndCloseAFramePerHundredthAndTurnToTheWindSide()
    {
        Scene.Load("Sea");
        Engine.Step();
        WindContorller.vectWind = new Vector2(1, 0);
        var detector = Scene.Get<WindDetector>("WindDetector");
        detector.OnOpenSails();
        // After OnOpenSails, 49 steps reach sailsK 0.5 and 100 more hold it at the cap, allowing
        // 1.011 of overshoot.
        Engine.Step(49);
        Assert.Equal(0.5f, WindDetector.sailsK, 3);
        // The animator's BlendSails parameter must mirror sailsK.
        Assert.Equal(WindDetector.sailsK, Scene.Get<Animator>("animSails").floats["BlendSails"]);
        Engine.Step(100);
        Assert.InRange(WindDetector.sailsK, 1f, 1.011f);
        Assert.True(Scene.Obj("Sail1").transform.forward.x < -0.5f);

        detector.OnCloseSails();
        Engine.Step(30);
        // Thirty steps after OnCloseSails, sailsK is back down to 0.70.
        Assert.Equal(0.70f, WindDetector.sailsK, 2);
    }

    [Fact]
    public void TheShipSailsWithTheWindStopsAtAnchorAndSteersByTheWheel()
    {
        CalmSea();
        Ship.GetParus();
        Engine.Step(400);
        // After 400 steps with the sail up, the speed must lie between 8.5 and 10.2, and the hull
        // must stay within 0.5 of height 0.
        Assert.InRange(Body.velocity.magnitude, 8.5f, 10.2f);
        Assert.InRange(Ship.transform.position.y, -0.5f, 0.5f);

        Ship.GetYakor();
        float speed = Body.velocity.magnitude;
        Engine.Step(100);
        // Dropping anchor cuts the speed to under 37% within 100 steps.
        Assert.True(Body.velocity.magnitude < speed * 0.37f);

        Ship.GetParus();
        Input.touches = new[] { new Touch { position = new Vector2(100, 200) } };
        Scene.Get<SteeringWheel>("Wheel").Press();
        Engine.Step(200);
        // Holding a touch at (100, 200) turns the heading into 180–350° and rolls the hull mesh
        // past 1°.
        Assert.InRange(Ship.transform.eulerAngles.y, 180f, 350f);
        Assert.True(Ship.shipMeshTform.localEulerAngles.z > 1f);
    }

    [Fact]
    public void TheWheelFollowsTheFingerUpToAQuarterTurnAndReturns()
    {
        CalmSea();
        var wheel = Scene.Get<SteeringWheel>("Wheel");
        Input.touches = new[] { new Touch { position = new Vector2(100, 200) } };
        wheel.Press();
        Engine.Step();
        // The wheel turns 7° per step toward the finger: 1 step gives 7 and 12 steps give 84.
        Assert.Equal(7f, SteeringWheel.steerAngle, 3);
        Engine.Step(11);
        Assert.Equal(84f, SteeringWheel.steerAngle, 3);
        Input.touches = new[] { new Touch { position = new Vector2(150, 100) } };
        Engine.Step(5);
        // A new finger position would need more, but the angle stops at 90. The helm then shows
        // -90 (270), and the rudder shows 36, which is 0.4 of 90.
        Assert.Equal(90f, SteeringWheel.steerAngle, 3);
        Assert.Equal(270f, Scene.Obj("Helm").transform.localEulerAngles.y, 2);
        Assert.Equal(36f, Scene.Obj("Rudder").transform.localEulerAngles.z, 2);

        wheel.Release();
        Engine.Step();
        // On release the angle returns 5° per step: 85 after one step, then 17 more steps to reach
        // 0.
        Assert.Equal(85f, SteeringWheel.steerAngle, 3);
        Engine.Step(17);
        Assert.Equal(0f, SteeringWheel.steerAngle);

        Input.touches = new[] { new Touch { position = new Vector2(300, 300) } };
        wheel.Press();
        Engine.Step(10);
        // A touch at (300, 300) steers the other way and settles at -45 within 10 steps.
        Assert.Equal(-45f, SteeringWheel.steerAngle, 3);
    }

    [Fact]
    public void HittingTheRockStopsTheShipAndSwapsTheAnchorForTheSail()
    {
        CalmSea();
        Scene.Obj("YakorButton").SetActive(true);
        Scene.Obj("ParusButton").SetActive(false);
        Ship.GetParus();
        // Sailing for 800 steps runs into the rock. The crash sound must print exactly once, the
        // ship stops, and the anchor button gives way to the sail button.
        var output = Scene.Output(() => Engine.Step(800));
        Assert.Equal(1, Scene.Count(output, "sound: ship crashes to something"));
        Assert.False(Ship.gogogo);
        Assert.False(Scene.Obj("YakorButton").activeSelf);
        Assert.True(Scene.Obj("ParusButton").activeSelf);
    }

    [Fact]
    public void CoresAreIgnoredAndOnlyAnObstacleAheadStopsTheShip()
    {
        CalmSea();
        Ship.GetParus();
        var output = Scene.Output(() =>
        {
            // A core with its Attacked disabled, 3 units to the side, must not count as a crash.
            Core("PCore", Ship.transform.position + new Vector3(3, 0, 0), 1).GetComponent<Attacked>().enabled = false;
            Engine.Step();
        });
        Assert.DoesNotContain("crashes", output);

        output = Scene.Output(() =>
        {
            // A plain collider at (3, 0, -1) prints the crash sound but leaves gogogo true.
            new GameObject("Buoy").AddComponent<SphereCollider>().transform.position = Ship.transform.position + new Vector3(3, 0, -1);
            Engine.Step();
        });
        Assert.Contains("sound: ship crashes to something", output);
        Assert.True(Ship.gogogo);

        // With STANDALONE set, the rock 43 units along z and a collider at (-3, 0, -1) stop the
        // ship, and the anchor button stays shown.
        MainScript.STANDALONE = true;
        Scene.Obj("YakorButton").SetActive(true);
        Scene.Obj("Rock").transform.position = Ship.transform.position + new Vector3(0, 0, 43);
        new GameObject("Buoy2").AddComponent<SphereCollider>().transform.position = Ship.transform.position + new Vector3(-3, 0, -1);
        Engine.Step();
        Assert.False(Ship.gogogo);
        Assert.True(Scene.Obj("YakorButton").activeSelf);
    }

    [Fact]
    public void ACoreTakesFiveTimesItsDamageOffHealthWithOneSound()
    {
        Scene.Load("Sea");
        var output = Scene.Output(() => Engine.Step(60));
        // The scene's own core leaves health at 90. It also removes the core, spawns an explosion
        // clone and prints one hit sound.
        Assert.Equal(90f, MainScript.instance.health);
        Assert.Equal(1, Scene.Count(output, "sound: core hits ship"));
        Assert.Null(Scene.Obj("Core"));
        Assert.NotNull(Scene.Obj("ExplosionSmall(Clone)"));

        output = Scene.Output(() =>
        {
            Core("ECore", Ship.transform.position, 1);
            Core("ECore", Ship.transform.position, 3);
            Engine.Step(2);
        });
        // Two cores of damage 1 and 3 hitting together take 5 × (1 + 3) = 20, so health goes 90 →
        // 70, with a single sound for both.
        Assert.Equal(70f, MainScript.instance.health);
        Assert.Equal(1, Scene.Count(output, "sound: core hits ship"));
        Assert.Null(Scene.Obj("TestCore"));

        output = Scene.Output(() =>
        {
            Core("ECore", Ship.transform.position, 1);
            Engine.Step();
        });
        // A later hit prints the sound again, so the one-sound rule applies per hit rather than
        // for good.
        Assert.Equal(1, Scene.Count(output, "sound: core hits ship"));
    }

    [Fact]
    public void AFallenCoreIsRemovedOnlyWhileTheGameRuns()
    {
        CalmSea();
        Scene.Get<Shop>("Shop").IntoShopButton();
        // A core below the water at y -11 survives five steps while the shop is open and is
        // removed one step after GameFromShop.
        Core("ECore", new Vector3(0, -11, 50), 1);
        Engine.Step(5);
        Assert.NotNull(Scene.Obj("TestCore"));
        Scene.Get<Shop>("Shop").GameFromShop();
        Engine.Step();
        Assert.Null(Scene.Obj("TestCore"));
    }

    [Fact]
    public void ThePortShopSellsAndReturnsToTheGame()
    {
        CalmSea();
        PlayerPrefs.SetInt("Money", 1000);
        var shop = Scene.Get<Shop>("Shop");
        var main = MainScript.instance;
        var output = Scene.Output(() =>
        {
            shop.EnterShop();
            shop.EnterShop();
        });
        // Entering the port twice rings the bell once; after ExitShop it rings again.
        Assert.Equal(1, Scene.Count(output, "bell of port"));
        Assert.True(shop.IntoShop.activeSelf);

        shop.IntoShopButton();
        Assert.Equal(NGameMenu.NGameState.Shop, NGameMenu.Instance.State);
        Assert.True(Scene.Obj("objShopMenu").activeSelf);
        Assert.True(main.CASource.enabled);
        Assert.Equal("1000", shop.textLocalMoney.text);

        shop.AddMaxSpeed();
        Assert.Equal(200f, Ship.accel);
        shop.AddMaxCores();
        Assert.Equal(2, main.CoresPerShot);
        shop.AddMaxLife();
        Assert.Equal(120f, main.maxHealth);
        shop.BuyCores();
        Assert.Equal("30", shop.textCoresCount.text);
        shop.GetRepair();
        Assert.Equal(120f, main.health);
        // The five purchases together spend 810 of the 1000 coins, leaving 190, shown in the main
        // money text.
        Assert.Equal(190, main.Money);
        Assert.Equal("190", shop.textMainMoney.text);
        // With 190 left, the life upgrade button is hidden while repair stays available.
        Assert.False(shop.btnLifeAdd.activeSelf);
        Assert.True(shop.btnRepairAdd.activeSelf);

        // Escape returns the menu state to GameStarted and hides the shop menu.
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(NGameMenu.NGameState.GameStarted, NGameMenu.Instance.State);
        Assert.False(Scene.Obj("objShopMenu").activeSelf);

        shop.ExitShop();
        Assert.False(shop.IntoShop.activeSelf);
        Assert.Contains("bell of port", Scene.Output(() => shop.EnterShop()));
    }

    [Fact]
    public void TheShopHidesWhatTheCoinsCannotPayAndStopsAtFiveCoresPerShot()
    {
        CalmSea();
        var shop = Scene.Get<Shop>("Shop");
        PlayerPrefs.SetInt("Money", 150);
        shop.IntoShopButton();
        // With 150 coins, only repair and buying cores stay visible.
        Assert.True(shop.btnRepairAdd.activeSelf && shop.btnCoresCountAdd.activeSelf);
        Assert.False(shop.btnSpeedAdd.activeSelf || shop.btnCoresAdd.activeSelf || shop.btnLifeAdd.activeSelf);

        PlayerPrefs.SetInt("Money", 1000);
        MainScript.instance.CoresPerShot = 5;
        shop.IntoShopButton();
        // At five cores per shot, the cores upgrade is hidden even with 1000 coins, while life and
        // speed stay offered.
        Assert.False(shop.btnCoresAdd.activeSelf);
        Assert.True(shop.btnLifeAdd.activeSelf && shop.btnSpeedAdd.activeSelf);
    }

    [Fact]
    public void AGullGrowsInFliesAndLeavesWhenUnseen()
    {
        Scene.Load("Sea");
        var gull = Scene.Obj("Gull");
        Engine.Step(5);
        // The gull grows from a small scale to nearly 1 within 12 steps while flying at speed 15.
        Assert.InRange(gull.transform.localScale.x, 0.2f, 0.5f);
        Assert.Equal(15f, gull.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Engine.Step(7);
        Assert.InRange(gull.transform.localScale.x, 0.9f, 1f);

        var output = Scene.Output(() => Engine.Step(135));
        // It is still present after 147 steps but leaves within the next 10, printing "gull gone".
        Assert.NotNull(Scene.Obj("Gull"));
        output += Scene.Output(() => Engine.Step(10));
        Assert.Contains("gull gone", output);
        Assert.Null(Scene.Obj("Gull"));
    }

    [Fact]
    public void AGullTooFarFromTheCameraLeaves()
    {
        Scene.Load("Sea");
        Engine.Step();
        // Placed 400 units out, the gull survives 140 steps and is gone by step 240.
        Scene.Obj("Gull").transform.position = new Vector3(0, 15, 400);
        Engine.Step(140);
        Assert.NotNull(Scene.Obj("Gull"));
        Engine.Step(100);
        Assert.Null(Scene.Obj("Gull"));
    }

    [Fact]
    public void TheWaterFollowsTheShipAtItsOwnHeight()
    {
        CalmSea();
        var water = Scene.Obj("Water").transform;
        water.position = new Vector3(0, -2, 0);
        Ship.transform.position = new Vector3(40, 1, -30);
        Engine.Step();
        // The water takes the ship's x and z but keeps its own height of -2.
        Assert.Equal(Ship.transform.position.x, water.position.x);
        Assert.Equal(Ship.transform.position.z, water.position.z);
        Assert.Equal(-2f, water.position.y);
    }
}

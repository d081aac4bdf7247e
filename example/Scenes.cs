/*
 * Builds the hangar and sea scenes in code: each builder makes objects with Obj, adds the game's
 * scripts with Script, which also queues them, and sets the fields a saved scene would hold.
 * FillAll, the last step of each builder, gives each queued script's still-empty public
 * engine-typed fields a child object or an asset, then clears the queue. A builder calls Fill at
 * once on a script whose generated children it needs right away, as with ChoiceLock's objPanel or
 * MainScript's CASource. FillAll later skips those fields because they are no longer null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code from its scripts with their fields set as a scene sets them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Script, the builders that add scripts by hand, and FillAll all share this queue; it is
    /// emptied after each scene, so the next scene fills only its own scripts.
    /// </summary>
    static readonly List<Component> scripts = new List<Component>();

    public static void Register()
    {
        SceneManager.Register("Hangar", Hangar);
        SceneManager.Register("Sea", Sea);
    }

    /// <summary>Loads the scene at the end of a frame, as a scene change does.</summary>
    public static void Load(string name)
    {
        SceneManager.LoadSceneAsync(name);
        Engine.Step();
    }

    static GameObject Obj(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Each script gets a fresh object named after it. A script added to an object that already
    /// exists must be queued by hand, as the boosts, the ship's ShipPlayer and the core's Attacked
    /// are.
    /// </summary>
    static T Script<T>(string name, Vector3 position = default, Transform parent = null) where T : Component
    {
        var script = Obj(name, position, parent).AddComponent<T>();
        scripts.Add(script);
        return script;
    }

    /// <summary>
    /// Fills each engine-typed public field left empty with a child object named after the field,
    /// holding a component of the field's type; a sprite or a clip is made with that name.
    /// </summary>
    static T Fill<T>(T script) where T : Component
    {
        foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var type = f.FieldType;
            // Fields that are already set, and types outside UnityEngine.Object such as ints,
            // LockParam or arrays, are skipped; this is why arrays like masIm, masText and ims are
            // built by hand.
            if (f.GetValue(script) != null || !typeof(UnityEngine.Object).IsAssignableFrom(type))
                continue;
            // A field that is an engine object but neither a component nor a GameObject, such as a
            // Sprite or AudioClip, gets a directly created instance; its type needs a public
            // parameterless constructor, or Activator throws.
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = f.Name;
                f.SetValue(script, asset);
                continue;
            }
            var child = Obj(f.Name, script.transform.position, script.transform);
            // A GameObject field gets the child itself and a Transform field gets the child's
            // transform; any other component type is added to the child, so MoneyBih.textMoney
            // becomes a child named textMoney that carries a Text.
            f.SetValue(script, type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.AddComponent(type));
        }
        return script;
    }

    static void FillAll()
    {
        foreach (var script in scripts)
            Fill(script);
        scripts.Clear();
    }

    static void MainCamera(Vector3 position, Quaternion rotation)
    {
        var cam = Obj("Main Camera", position);
        cam.tag = "MainCamera";
        cam.transform.rotation = rotation;
        cam.AddComponent<Camera>();
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    static void Hangar()
    {
        // (0, 3, -12) is the same point as the Corvette's camera point, since ship i's point is
        // (10i, 3, -12).
        MainCamera(new Vector3(0, 3, -12), Quaternion.identity);

        // Filled at once because objPanel and the text fields must exist before masIm and masText
        // are built from them; if they were left to FillAll, those arrays would hold nulls.
        var choiceLock = Fill(Script<ChoiceLock>("ChoiceLock"));
        // All zeros, so the Corvette needs no saved stats.
        choiceLock.lockCorvette = new LockParam();
        choiceLock.lockShooner = new LockParam { level = 2, damage = 100, lastHits = 5 };
        choiceLock.lockDrakar = new LockParam { level = 5, damage = 500, lastHits = 20 };
        choiceLock.LockFrigate = new LockParam { level = 10, damage = 1000, lastHits = 50 };
        choiceLock.masIm = new[] { choiceLock.objPanel.AddComponent<Image>() };
        choiceLock.masText = new[] { choiceLock.textLevel1, choiceLock.textLevel2, choiceLock.textDamage1, choiceLock.textDamage2, choiceLock.textHits1, choiceLock.textHits2 };

        var play = Script<Debuger>("Play");
        play.strName = "Sea";
        choiceLock.objBtnPlay = play.gameObject;

        var choice = Script<ShopPanelChoiceBih>("ShipChoice");
        choice.objBtnPlay = play.gameObject;
        choice.choiceLock = choiceLock;
        choice.masShipIndicators = new[]
        {
            new ShopPanelChoiceBih.ShipIndicators { name = "Corvette", shipType = ShipType.Corvette, hp = 1f, ms = 1f, dmg = 1f },
            new ShopPanelChoiceBih.ShipIndicators { name = "Shooner", shipType = ShipType.Shooner, hp = 1.2f, ms = 0.9f, dmg = 1.1f },
            new ShopPanelChoiceBih.ShipIndicators { name = "Drakar", shipType = ShipType.Drakar, hp = 0.8f, ms = 1.3f, dmg = 1f },
            new ShopPanelChoiceBih.ShipIndicators { name = "Frigate", shipType = ShipType.Frigate, hp = 1.5f, ms = 0.8f, dmg = 1.4f },
        };
        var buttons = Obj("ShipButtons");
        var waves = Script<ShipShopWaveController>("Waves");
        // ShipType has four values, so each per-ship array has four entries in enum order and ship
        // i stands at x = 10i. For example, the Frigate, i = 3, stands at (30, 0, 0), with its
        // camera point at (30, 3, -12).
        var types = (ShipType[])Enum.GetValues(typeof(ShipType));
        choice.masBtnShips = new ShopPanelChoiceBih.BtnShip[types.Length];
        waves.ships = new ShipShopWaveController.strShipMass[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            var ship = Obj(types[i].ToString(), new Vector3(i * 10, 0, 0));
            // The ship buttons sit under ShipButtons, which is the object the boosts panel lists
            // in masOffObjs.
            var btn = Obj("Btn" + types[i], default, buttons.transform);
            btn.AddComponent<Image>();
            choice.masBtnShips[i] = new ShopPanelChoiceBih.BtnShip
            {
                Name = types[i].ToString(),
                type = types[i],
                tCamPos = Obj("CamPoint" + types[i], new Vector3(i * 10, 3, -12)).transform,
                btn = btn.AddComponent<Button>(),
                sprOn = Sprite("on"),
                sprOff = Sprite("off"),
            };
            waves.ships[i] = new ShipShopWaveController.strShipMass { tShip = ship.transform, mass = 0.3f };
        }

        var money = Script<MoneyBih>("Money");
        var boosts = Obj("Boosts");
        boosts.AddComponent<Image>();
        // Added to the existing Boosts object beside an Image, so it bypasses Script and is queued
        // by hand.
        var buster = boosts.AddComponent<BusterBihaviour>();
        scripts.Add(buster);
        buster.shop = money;
        buster.masOffObjs = new[] { buttons };
        buster.valueHealthLeft = 10;
        buster.valueHealthMiddle = 20;
        buster.valueHealthRight = 30;
        buster.valueArmorLeft = 5;
        buster.valueArmorMiddle = 10;
        buster.valueArmorRight = 15;
        buster.valueDamageLeft = 2;
        buster.valueDamageMiddle = 4;
        buster.valueDamageRight = 6;
        // Each column has one price for all three stats: 100 on the left, 200 in the middle and
        // 300 on the right.
        buster.priceHealthLeft = buster.priceArmorLeft = buster.priceDamageLeft = 100;
        buster.priceHealthMiddle = buster.priceArmorMiddle = buster.priceDamageMiddle = 200;
        buster.priceHealthRight = buster.priceArmorRight = buster.priceDamageRight = 300;
        // Filled now so the three button objects exist for ims; FillAll then skips them.
        Fill(buster);
        buster.ims = new[] { buster.objBtnLeft.AddComponent<Image>(), buster.objBtnMiddle.AddComponent<Image>(), buster.objBtnRight.AddComponent<Image>() };

        Script<DDDStoreManager>("Store").items = new[]
        {
            new DDDItemBase { id = "coins_pack", idGooglePlay = "coins.pack", type = ProductType.Consumable },
            new DDDItemBase { id = "no_ads", idGooglePlay = "no.ads", type = ProductType.NonConsumable },
        };
        FillAll();
    }

    static void Sea()
    {
        // The camera is pitched 15° down: Euler(15, 0, 0) turns the forward axis (0, 0, 1) to
        // about (0, -0.26, 0.97).
        MainCamera(new Vector3(0, 15, -40), Quaternion.Euler(15, 0, 0));
        Script<WindContorller>("Wind");

        var ship = Obj("Ship");
        ship.tag = "Player";
        ship.AddComponent<Rigidbody>().angularDrag = 0.5f;
        ship.AddComponent<SphereCollider>().radius = 3;
        var player = ship.AddComponent<ShipPlayer>();
        scripts.Add(player);
        player.shipMeshTform = Obj("Hull", default, ship.transform).transform;
        player.draft = 1;
        player.forwardRoll = player.backRoll = 5;
        player.sidewayRoll = 10;
        // Filled at once so that YakorButton exists and can be hidden; the anchor button therefore
        // starts off.
        player.MainScr = Fill(Script<BoatController>("BoatController"));
        player.MainScr.YakorButton.SetActive(false);

        var detector = Script<WindDetector>("WindDetector", new Vector3(0, 5, 0), ship.transform);
        detector.tMasSails = new[] { Obj("Sail1", new Vector3(0, 6, 1), ship.transform).transform, Obj("Sail2", new Vector3(0, 6, -1), ship.transform).transform };
        detector.tArrows = new Transform[3];
        for (int i = 0; i < detector.tArrows.Length; i++)
        {
            detector.tArrows[i] = Obj("Arrow" + i, new Vector3(0, 5, 0), detector.transform).transform;
            detector.tArrows[i].gameObject.AddComponent<SpriteRenderer>();
        }

        Script<WaterMoverInfinity>("Water").tTarget = ship.transform;

        var wheel = Obj("Wheel");
        wheel.AddComponent<RectTransform>().position = new Vector3(200, 200, 0);
        var steering = wheel.AddComponent<SteeringWheel>();
        steering.tSteerWheelShip = Obj("Helm", new Vector3(0, 2, -4), ship.transform).transform;
        steering.tTailSteer = Obj("Rudder", new Vector3(0, 0, -6), ship.transform).transform;

        var main = Fill(Script<MainScript>("MainScript"));
        main.CoresCount = 20;
        main.CASource.enabled = false;
        var menu = Fill(Script<NGameMenu>("GameMenu"));
        // Hidden at the start, which matches the default value of State, GameStarted.
        menu.objShopMenu.SetActive(false);
        var sound = Obj("SoundPlayer");
        sound.AddComponent<AudioSource>();
        // The clips are made here because Fill leaves arrays alone. Their names must match the
        // names passed to SoundPlayer.Play, such as "core hits ship" from BoatController.
        sound.AddComponent<SoundPlayer>().clips = Array.ConvertAll(
            new[] { "ship crashes to something", "coins", "bell of port", "core hits ship" }, n => new AudioClip { name = n });

        var shop = Script<Shop>("Shop");
        shop.Ngame = menu;
        shop.MainShip = ship;
        shop.MainScript = main;
        Fill(shop).IntoShop.SetActive(false);

        var gull = Obj("Gull", new Vector3(0, 20, -60));
        gull.transform.rotation = Quaternion.Euler(0, 180, 0);
        gull.AddComponent<Rigidbody>().useGravity = false;
        gull.AddComponent<GullBihaviour>().Init(() => Debug.Log("gull gone"));

        Obj("Rock", new Vector3(0, 0, 120)).AddComponent<SphereCollider>().radius = 5;

        // The core starts 20 units along x with a velocity of -20 in x, so at that speed its x
        // reaches the ship's x at the origin after one second.
        var core = Obj("Core", new Vector3(20, 1, 0));
        core.tag = "ECore";
        core.AddComponent<Rigidbody>().velocity = new Vector3(-20, 5, 0);
        core.AddComponent<SphereCollider>();
        scripts.Add(core.AddComponent<Attacked>());
        core.AddComponent<CoreBih>().SetDamage(2);
        FillAll();
    }
}

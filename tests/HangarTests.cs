/*
 * Drives the hangar scene frame by frame through Engine.Step and checks what the game's scripts
 * show and store: ship choice with its camera glide, stat locks, the lock dialog, boost purchases,
 * scene loading and the store. Each test loads the hangar first, then reads UI state and
 * PlayerPrefs values after a set number of frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Frame counts below mark points in timed effects: a value is checked part-way through a glide or
/// fade and again after it should have ended.
/// </summary>
public class HangarTests
{
    static Vector3 CameraPosition => Camera.main.transform.position;

    [Fact]
    public void ChoosingAShipGlidesTheCameraThenShowsItsIndicators()
    {
        // One frame in, the buttons are still locked and the stats hidden; 101 more frames let the
        // opening glide end on the Corvette.
        Scene.Load("Hangar");
        Engine.Step();
        Assert.False(Scene.Get<Button>("BtnShooner").interactable);
        Assert.False(Scene.Get<Text>("textHP").enabled);
        Engine.Step(101);
        Assert.Equal("100", Scene.Get<Text>("textHP").text);
        Assert.Equal("on", Scene.Get<Image>("BtnCorvette").sprite.name);
        Assert.True(Scene.Obj("Play").activeSelf);
        Assert.False(Scene.Obj("objPanel").activeSelf);

        var choice = Scene.Get<ShopPanelChoiceBih>("ShipChoice");
        choice.OnPressShooner();
        // Fifty frames into the glide to the Shooner the camera is between x 4 and 6; 51 more
        // bring it to about 10.
        Engine.Step(50);
        Assert.InRange(CameraPosition.x, 4f, 6f);
        Assert.False(Scene.Get<Button>("BtnCorvette").interactable);
        Engine.Step(51);
        Assert.InRange(CameraPosition.x, 9.8f, 10f);
        Assert.Equal("90", Scene.Get<Text>("textMS").text);
        Assert.Equal("on", Scene.Get<Image>("BtnShooner").sprite.name);
        Assert.Equal("off", Scene.Get<Image>("BtnCorvette").sprite.name);
        Assert.True(Scene.Obj("objPanel").activeSelf);
        Assert.False(Scene.Obj("Play").activeSelf);

        // Pressing the chosen ship again unlocks the other buttons within one frame.
        choice.OnPressShooner();
        Engine.Step();
        Assert.True(Scene.Get<Button>("BtnCorvette").interactable);

        Scenes.Load("Sea");
        Engine.Step();
        // The Shooner's hangar speed of 90 and the Sea ship's maxSpeed of 9 are both checked, the
        // latter to three decimals.
        Assert.Equal(9f, Scene.Get<ShipPlayer>("Ship").maxSpeed, 3);
    }

    [Fact]
    public void TheHangarReopensOnTheLastChosenShip()
    {
        Scene.Load("Hangar");
        Engine.Step();
        Scene.Get<ShopPanelChoiceBih>("ShipChoice").OnPressDrakar();
        Engine.Step(102);
        // Reloading the hangar after choosing the Drakar lands the camera near x 20 with speed
        // 130, so the choice outlives the scene.
        Scenes.Load("Hangar");
        Engine.Step(102);
        Assert.InRange(CameraPosition.x, 19.8f, 20f);
        Assert.Equal("130", Scene.Get<Text>("textMS").text);
    }

    [Fact]
    public void AShipOpensOnlyWhenEveryStatReachesItsTarget()
    {
        Scene.Load("Hangar");
        var choiceLock = Scene.Get<ChoiceLock>("ChoiceLock");
        Assert.True(choiceLock.IsOpen(ShipType.Corvette));
        // The Shooner needs Level 2, Damage 100 and LastHits 5 together; LastHits 4, Damage 99 or
        // Level 1 each keeps it locked.
        PlayerPrefs.SetInt("Level", 2);
        PlayerPrefs.SetInt("Damage", 100);
        PlayerPrefs.SetInt("LastHits", 4);
        Assert.False(choiceLock.IsOpen(ShipType.Shooner));
        PlayerPrefs.SetInt("LastHits", 5);
        Assert.True(choiceLock.IsOpen(ShipType.Shooner));
        PlayerPrefs.SetInt("Damage", 99);
        Assert.False(choiceLock.IsOpen(ShipType.Shooner));
        PlayerPrefs.SetInt("Damage", 100);
        PlayerPrefs.SetInt("Level", 1);
        Assert.False(choiceLock.IsOpen(ShipType.Shooner));
    }

    [Fact]
    public void TheLockDialogFadesInWithCurrentAndTargetValuesAndCloses()
    {
        Scene.Load("Hangar");
        PlayerPrefs.SetInt("Level", 3);
        Engine.Step();
        var choiceLock = Scene.Get<ChoiceLock>("ChoiceLock");
        choiceLock.Open(ShipType.Drakar);
        // The fade-in is about half done after 5 frames and nearly full after 12, showing current
        // Level 3 against the Drakar's targets 5, 500 and 20.
        Engine.Step(5);
        Assert.InRange(Scene.Get<Text>("textLevel1").color.a, 0.3f, 0.7f);
        Engine.Step(7);
        Assert.InRange(Scene.Get<Image>("objPanel").color.a, 0.85f, 1f);
        Assert.Equal("3", Scene.Get<Text>("textLevel1").text);
        Assert.Equal("/ 5", Scene.Get<Text>("textLevel2").text);
        Assert.Equal("/ 500", Scene.Get<Text>("textDamage2").text);
        Assert.Equal("/ 20", Scene.Get<Text>("textHits2").text);

        choiceLock.Close();
        // Closing fades out over about 13 frames: the panel is still active after 5 and hidden
        // after 13, with text alpha below 0.01.
        Engine.Step(5);
        Assert.True(Scene.Obj("objPanel").activeSelf);
        Engine.Step(8);
        Assert.False(Scene.Obj("objPanel").activeSelf);
        Assert.True(Scene.Get<Text>("textHits2").color.a < 0.01f);
    }

    [Fact]
    public void OpenHidesTheHangarFadesInThenShowsTheHealthTab()
    {
        Scene.Load("Hangar");
        Engine.Step();
        var buster = Scene.Get<BusterBihaviour>("Boosts");
        // Open hides the ship buttons at once and selects the health tab, but the panel appears
        // only between frames 10 and 22.
        buster.Open();
        Assert.False(Scene.Obj("ShipButtons").activeSelf);
        Assert.Equal("10", Scene.Get<Text>("textValueLeft").text);
        Assert.Equal("sprBtnOn", Scene.Get<Image>("imBtnHealth").sprite.name);
        Engine.Step(10);
        Assert.False(buster.objPanel.activeSelf);
        Engine.Step(12);
        Assert.True(buster.objPanel.activeSelf);
        Assert.True(Scene.Get<Image>("Boosts").color.a > 0.9f);
    }

    [Fact]
    public void ATierIsBoughtOnlyWithEnoughCoinsAndOnlyOncePerCategory()
    {
        Scene.Load("Hangar");
        PlayerPrefs.SetInt("Money", 350);
        Engine.Step();
        var buster = Scene.Get<BusterBihaviour>("Boosts");
        buster.Open();
        // The middle health tier costs 200, so 350 coins leave 150; the 150 then falls short of
        // the right damage tier, which stays unbought.
        buster.OnPressMiddle();
        Assert.Equal(150, PlayerPrefs.GetInt("Money"));
        Assert.Equal("150", Scene.Get<Text>("textMoney").text);
        Assert.Equal(20, BusterBihaviour.bustHealth);
        Assert.False(Scene.Obj("objBtnMiddle").activeSelf);
        Assert.True(Scene.Obj("objBtnMiddleOk").activeSelf);

        buster.OnPressDamage();
        Assert.True(Scene.Obj("objBtnRight").activeSelf);
        Assert.Equal("sprDamage", Scene.Get<Image>("objBtnRight").sprite.name);
        buster.OnPressRight();
        Assert.Equal(150, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, BusterBihaviour.bustDamage);
        Assert.True(Scene.Obj("objBtnRight").activeSelf);
        Assert.False(Scene.Obj("objBtnRightOk").activeSelf);

        // Back on health, the bought middle tier still shows as done and the left tier is hidden.
        buster.OnPressHealth();
        Assert.False(Scene.Obj("objBtnLeft").activeSelf);
        Assert.True(Scene.Obj("objBtnMiddleOk").activeSelf);
        Assert.False(Scene.Obj("objBtnLeftOk").activeSelf);
    }

    [Fact]
    public void HangarShipsBobHalfARadianApart()
    {
        Scene.Load("Hangar");
        Engine.Step(50);
        string[] ships = { "Corvette", "Shooner", "Drakar", "Frigate" };
        for (int i = 0; i < ships.Length; i++)
            Assert.Equal(Mathf.Sin(1f + 0.5f * i) * 0.3f, Scene.Obj(ships[i]).transform.localPosition.y, 3);
    }

    [Fact]
    public void PlayLoadsTheSeaAndAnUnknownSceneIsLogged()
    {
        Scene.Load("Hangar");
        Engine.Step(102);
        var play = Scene.Get<Debuger>("Play");
        play.strName = "Nowhere";
        // An unknown scene only logs an error, so the hangar objects are still there after the
        // next frame.
        Assert.Contains("couldn't be loaded", Scene.Output(() => play.Func()));
        Engine.Step();
        Assert.NotNull(Scene.Obj("ShipChoice"));

        play.strName = "Sea";
        // The Sea replaces the hangar at the end of the next frame, leaving a Ship tagged Player.
        play.Func();
        Engine.Step();
        Assert.Null(Scene.Obj("ShipChoice"));
        Assert.Equal("Player", Scene.Obj("Ship").tag);
    }

    [Fact]
    public void TheStoreFillsItsItemsAndAnswersUnpaid()
    {
        Scene.Load("Hangar");
        var manager = DDDStoreManager.Instance;
        Assert.Equal("coins_pack", manager.items[0].title);
        Assert.Equal("no_ads", manager.items[1].title);
        Assert.Equal("", manager.items[1].price);

        string ended = null;
        // While the store is unpaid, Buy calls the failure callback with the item, and Restore
        // returns false.
        manager.store.Buy(manager.items[0], i => ended = "paid " + i.id, i => ended = "failed " + i.id);
        Assert.Equal("failed coins_pack", ended);
        Assert.False(manager.store.Restore());
    }

    [Fact]
    public void AnUnavailableProductIsLoggedWithNoCallback()
    {
        Scene.Load("Hangar");
        var local = new DDDItemBase { id = "local_only" };
        string ended = null;
        // An item the store does not list is logged as an error and calls neither callback.
        var output = Scene.Output(() => DDDStoreManager.Instance.store.Buy(local, i => ended = "paid", i => ended = "failed"));
        Assert.Contains("error: [DDDSTORE]: cant buy product", output);
        Assert.Null(ended);
    }

    [Fact]
    public void WhenTheStorePaysThePurchaseCompletesAndRestoreSucceeds()
    {
        Scene.Load("Hangar");
        UnityEngine.Purchasing.UnityPurchasing.pays = true;
        try
        {
            var manager = DDDStoreManager.Instance;
            DDDItemBase bought = null;
            manager.store.Buy(manager.items[1], i => bought = i, i => { });
            Assert.Same(manager.items[1], bought);
            Assert.True(manager.store.Restore());
        }
        finally
        {
            // The finally step sets pays back to false, so later tests again meet an unpaid store.
            UnityEngine.Purchasing.UnityPurchasing.pays = false;
        }
    }
}

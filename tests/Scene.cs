/*
 * Test helper for the example's scenes. Load clears saved values, fake touches, seeded randomness
 * and static fields of the game scripts before loading a scene by name. Output temporarily swaps
 * the process-wide Console.Out. Because of that shared state, the assembly attribute turns off
 * parallel test runs, so tests cannot disturb each other.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes afresh, with the saved values and the scripts' statics cleared.</summary>
public static class Scene
{
    /// <summary>
    /// The static constructor runs before the first use of Scene, so Scenes.Register has run before
    /// any Load.
    /// </summary>
    static Scene() => Scenes.Register();

    public static void Load(string name)
    {
        PlayerPrefs.DeleteAll();
        Input.touches = new Touch[0];
        ShopPanelChoiceBih.BtnShip.statBtn = null;
        ShopPanelChoiceBih.ShipIndicators.statShipIndicators = new ShopPanelChoiceBih.ShipIndicators { ms = 1 };
        BusterBihaviour.bustHealth = BusterBihaviour.bustArmor = BusterBihaviour.bustDamage = 0;
        BoatController.DamageNow = BoatController.DamageNowSound = false;
        MainScript.STANDALONE = false;
        SteeringWheel.steerAngle = 0;
        // A fixed seed makes random draws repeat from run to run, so tests can assert exact
        // values.
        UnityEngine.Random.InitState(1);
        Scenes.Load(name);
    }

    public static GameObject Obj(string name) => GameObject.Find(name);

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>What the action prints.</summary>
    public static string Output(Action action)
    {
        var old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try
        {
            action();
        }
        finally
        {
            // Console.Out is restored even if the action throws.
            Console.SetOut(old);
        }
        return text.ToString();
    }

    /// <summary>
    /// Splitting yields one more piece than there are non-overlapping matches, e.g. "a-b-c" split
    /// on "-" gives 3 pieces, so 2; text with no match gives 0.
    /// </summary>
    public static int Count(string text, string part) => text.Split(part).Length - 1;
}

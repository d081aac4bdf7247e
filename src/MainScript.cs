using UnityEngine;

/// <summary>
/// The sea scene's state: coins, cores and the ship's health.
/// </summary>
public class MainScript : MonoBehaviour
{
    public static MainScript instance;

    /// <summary>
    /// False in the phone build, which has on-screen anchor and sail buttons.
    /// </summary>
    public static bool STANDALONE = false;

    public int CoresPerShot = 1;
    public int CoresCount;

    public float maxHealth = 100f;
    public float health;

    public AudioSource CASource;

    /// <summary>
    /// The saved coins, the same that MoneyBih spends in the hangar.
    /// </summary>
    public int Money
    {
        get { return PlayerPrefs.GetInt("Money"); }
    }

    void Awake()
    {
        instance = this;
        health = maxHealth;
    }

    public void RobMoney(int amount)
    {
        PlayerPrefs.SetInt("Money", Money - amount);
    }

    public void FullHeals()
    {
        health = maxHealth;
    }

    public void Crash(float damage)
    {
        health -= damage;
    }
}

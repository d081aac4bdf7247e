using UnityEngine;

/// <summary>
/// The player's saved stats, 0 when none is saved.
/// </summary>
public static class ScoreResult
{
    public static int StatGetLevel()
    {
        return PlayerPrefs.GetInt("Level");
    }

    public static int StatGetDamage()
    {
        return PlayerPrefs.GetInt("Damage");
    }

    public static int StatGetLastHits()
    {
        return PlayerPrefs.GetInt("LastHits");
    }
}

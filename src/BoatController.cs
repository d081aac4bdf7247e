using UnityEngine;

/// <summary>
/// The anchor and sail buttons, and the reader of the damage flags that Attacked sets.
/// </summary>
public class BoatController : MonoBehaviour
{
    public GameObject YakorButton;
    public GameObject ParusButton;

    /// <summary>
    /// DamageNow is set by each core that hits in a frame; DamageNowSound only by the first.
    /// </summary>
    public static bool DamageNow;
    public static bool DamageNowSound;

    void Update()
    {
        // Cores hit before Update, so those that hit in one frame sound once.
        if (DamageNowSound)
        {
            SoundPlayer.Instance.Play("core hits ship", 1f);
            DamageNowSound = false;
        }
        DamageNow = false;
    }
}

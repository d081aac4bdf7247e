/*
 * Holds a cannon shot's damage, set as a base of 5 times a multiplier.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class CoreBih : MonoBehaviour
{
    float damage;

    float statDamage = 5; //Статичная сила урона пушек.
	
    public float GetDamage()
    {
        return damage;
    }
	
    public void SetDamage (float d)
    {
        damage = statDamage * d;
    }
}

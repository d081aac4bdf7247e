/*
 * On contact with a Player-tagged object, spawns an explosion, flags boat damage, passes its
 * CoreBih damage to MainScript.Crash and destroys itself; during a started game it also removes
 * itself once below y = -10.
 */
using UnityEngine;

public class Attacked : MonoBehaviour
{
    public GameObject ExplosionSmall;
    public bool EnemyCore;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Instantiate(ExplosionSmall, this.transform.position, this.transform.rotation);
            // The sound flag is raised only when this hit starts a new damage state.
            if (!BoatController.DamageNow)
            {
                BoatController.DamageNowSound = true;
            }
            BoatController.DamageNow = true;
            float upgrade = GetComponent<CoreBih>().GetDamage();
            MainScript.instance.Crash(upgrade);
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameState.GameStarted)
        {
            if (transform.position.y < -10)
            {
                Destroy(gameObject);
            }
        }
    }

}

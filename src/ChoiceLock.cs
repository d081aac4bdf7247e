/*
 * Shows a panel telling the player why a ship is still locked, with the player's level, damage and
 * last-hits stats next to the ship's required values. Open checks the ship's LockParam through
 * IsOpen and, when a requirement is unmet, fills the texts and fades every listed image and text
 * in. Close fades them out and then hides the panel. Both fades share one progress value, k.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChoiceLock : MonoBehaviour
{
    [Header("Text Params")]
    public Text textLevel1;
    public Text textLevel2;

    [Space(5)]
    public Text textDamage1;
    public Text textDamage2;

    [Space(5)] 
    public Text textHits1;
    public Text textHits2;

    [Space(15)]
    public GameObject objBtnPlay;
    public GameObject objPanel;
    
    [Space(15)]
    [Header("Lock Params")]
    public LockParam lockCorvette;
    public LockParam lockShooner;
    public LockParam lockDrakar;
    public LockParam LockFrigate;

    [Space(10)]
    public Image[] masIm;
    public Text[] masText;

    void Awake()
    {
        // All listed graphics start fully transparent and the panel starts hidden, so the first
        // open fades in from zero.
        foreach (var item in masIm)
        {
            Color colAlpha = item.color;
            colAlpha.a = 0;
            item.color = colAlpha;
        }

        foreach (var item in masText)
        {
            Color colAlpha = item.color;
            colAlpha.a = 0;
            item.color = colAlpha;
        }

        objPanel.SetActive(false);
    }

    [ContextMenu("open")]
    public void Open(ShipType type)
    {
        if (!IsOpen(type))
        {
            SetText(type);
            StartCoroutine(CoroutOpen());
        }
    }
	
    [ContextMenu("close")]
    public void Close()
    {
        StartCoroutine(CoroutClose());
    }

    /// <summary>
    /// Fade progress shared by both coroutines, so a close started mid-open fades down from the
    /// current alpha; isOpen ends whichever loop is no longer wanted.
    /// </summary>
    float k;
    bool isOpen;
    IEnumerator CoroutOpen()
    {
        isOpen = true;

        objPanel.SetActive(true);
          
        // Ten float steps of 0.1 pass 1 by a hair, so the bound has a margin that lets the last
        // frame write full alpha.
        while (k < 1.05f && isOpen)
        {
            foreach (var item in masIm)
            {
                Color col = item.color;
                col.a = Mathf.Lerp(0, 1, k);
                item.color = col;
            }

            foreach (var item in masText)
            {
                Color col = item.color;
                col.a = Mathf.Lerp(0, 1, k);
                item.color = col;
            }

            yield return true;
            k += 0.1f;
        }
    }

    IEnumerator CoroutClose()
    {
        isOpen = false;
        while (k >= 0 && !isOpen)
        {
            foreach (var item in masIm)
            {
                Color col = item.color;
                col.a = Mathf.Lerp(0, 1, k);
                item.color = col;
            }

            foreach (var item in masText)
            {
                Color col = item.color;
                col.a = Mathf.Lerp(0, 1, k);
                item.color = col;
            }

            yield return true;
            k -= 0.1f;
        }

        // An Open during the fade sets isOpen again, and in that case the panel stays active.
        if (!isOpen)
        {
            objPanel.SetActive(false);
        }
    }

    /// <summary>
    /// A ship is unlocked only when all three stats reach its requirement. Example: a requirement
    /// of level 3, damage 100 and last hits 5 against stats of 4, 90 and 7 fails on damage, so the
    /// result is false and Open shows the panel.
    /// </summary>
    public bool IsOpen(ShipType type)
    {
        LockParam lockPar = GetShipLockParam(type);

        bool unlocked = lockPar.level <= ScoreResult.StatGetLevel();
        unlocked = unlocked && !(lockPar.damage > ScoreResult.StatGetDamage());
        unlocked = unlocked && !(lockPar.lastHits > ScoreResult.StatGetLastHits());
        
        return unlocked;
    }

    LockParam GetShipLockParam(ShipType shipType)
    {
        switch (shipType)
        {
            case ShipType.Corvette:
                return lockCorvette;
       
            case ShipType.Shooner:
                return lockShooner;
      
            case ShipType.Drakar:
                return lockDrakar;

            case ShipType.Frigate:
                return LockFrigate;
        
            // Unknown ship types fall back to the corvette's requirements.
            default:
                return lockCorvette;
        }
    }

    void SetText(ShipType shipType)
    {
        LockParam lockPar = GetShipLockParam(shipType);

        textLevel1.text = ScoreResult.StatGetLevel().ToString();
        textDamage1.text = ScoreResult.StatGetDamage().ToString();
        textHits1.text = ScoreResult.StatGetLastHits().ToString();

        // Required values are prefixed with "/ " so each pair reads like 90 / 100.
        textLevel2.text = "/ " + lockPar.level.ToString();
        textDamage2.text = "/ " + lockPar.damage.ToString();
        textHits2.text = "/ " + lockPar.lastHits.ToString();
    }
}

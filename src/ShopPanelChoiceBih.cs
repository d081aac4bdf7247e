/*
 * Runs the ship selection screen: choosing a ship flies the camera to that ship, then shows its
 * stats and highlights its button. The chosen stats are stored in a static field that
 * ShipEngine.Start reads to scale maxSpeed. The play button appears only if choiceLock reports the
 * ship unlocked. Selection controls stay disabled during each camera flight and are restored when
 * it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class ShopPanelChoiceBih : MonoBehaviour
{

    [Serializable]
    public class BtnShip
    {
        public string Name;
        public Transform tCamPos;
        public Button btn;
        public Sprite sprOn;
        public Sprite sprOff;
        public ShipType type;

        /// <summary>
        /// Static, so the last highlighted button outlives this panel; Start uses it to restore the
        /// previous choice.
        /// </summary>
        public static BtnShip statBtn;

        /// <summary>
        /// Sets this button's sprite first, then turns off the previously recorded button before
        /// recording this one.
        /// </summary>
        public void BtnOn()
        {
            btn.image.sprite = sprOn;
            if (statBtn != null)
            {
                statBtn.BtnOff();
            }
            statBtn = this;
        }

        public void BtnOff()
        {
            if (btn != null)
            {
                btn.image.sprite = sprOff;
            }
        }

        public void BtnLastOff()
        {
            if (statBtn != null)
            {
                statBtn.BtnOff();
            }
        }

        public void Activate()
        {
            btn.interactable = true;
        }

        public void InActivate()
        {
            btn.interactable = false;
        }
    }

    [Serializable]
    public class ShipIndicators
    {
        public string name;
        public ShipType shipType;
        public float hp;
        public float ms;
        public float dmg;

        /// <summary>
        /// Filled in Start only after the first Choice call has begun.
        /// </summary>
        public static ShipIndicators[] statMasShipIndicators;
        public static ShipIndicators statShipIndicators;
    }

    public GameObject objBtnPlay;
    public ChoiceLock choiceLock;

    [Header("INDICATORS")]
    public Text textHP;
    public Text textMS;
    public Text textDMG;
    public ShipIndicators[] masShipIndicators;

    public BtnShip[] masBtnShips;

    Transform tCam;

    void Start()
    {
        tCam = Camera.main.transform;
        InActivate();
        if (BtnShip.statBtn == null)
        {
            Choice(ShipType.Corvette, true);
        }
        else
        {
            Choice(BtnShip.statBtn.type, true);
        }
        
        ShipIndicators.statMasShipIndicators = masShipIndicators;
    }

    public void Activate()
    {
        foreach (var item in masBtnShips)
        {
            item.Activate();
        }

        textHP.enabled = true;
        textMS.enabled = true;
        textDMG.enabled = true;
    }

    public void InActivate()
    {
        foreach (var item in masBtnShips)
        {
            item.InActivate();
        }

        textHP.enabled = false;
        textMS.enabled = false;
        textDMG.enabled = false;

        choiceLock.Close();
    }

    public void Choice(ShipType type, bool isStart = false)
    {
        // Reselecting the current ship does nothing unless called from Start.
        if (isStart || (BtnShip.statBtn == null || BtnShip.statBtn.type != type))
        {
            // First throws if no button carries this type, so every ShipType offered needs a
            // matching button.
            BtnShip btn = masBtnShips.First(a => a.type == type);

            InActivate();
            btn.BtnLastOff();
            objBtnPlay.SetActive(false);

            // Buttons stay disabled until the callback runs, so no second camera flight can start
            // midway.
            StartCoroutine(CoroutMoveCamTo(btn.tCamPos, delegate {

                SetIndicators(type);
                
                Activate();
                choiceLock.Open(type);

                btn.BtnOn();

                objBtnPlay.SetActive(choiceLock.IsOpen(type));

            }));
        }
    }

    // BTN
    public void OnPressCorvette()
    {
        Choice(ShipType.Corvette);
    }
    public void OnPressShooner()
    {
        Choice(ShipType.Shooner);
    }
    public void OnPressDrakar()
    {
        Choice(ShipType.Drakar);
    }
    public void OnPressFrigate()
    {
        Choice(ShipType.Frigate);
    }

    // Indicators
    void SetIndicators(ShipType type)
    {
        ShipIndicators indicators = masShipIndicators.First(a => a.shipType == type);

        // Stats are shown times 100: an ms of 1.2 displays as 120.
        textHP.text = (indicators.hp * 100f).ToString();
        textMS.text = (indicators.ms * 100f).ToString();
        textDMG.text = (indicators.dmg * 100f).ToString();

        // ShipEngine.Start multiplies maxSpeed by this entry's ms, so the choice must be made
        // before a ship spawns.
        ShipIndicators.statShipIndicators = indicators;
    }

    // Move cam to...
    IEnumerator CoroutMoveCamTo(Transform tTarget, Action endMove)
    {
        Vector3 vPosStart = tCam.position;
        Quaternion qRotStart = tCam.rotation;

        // Steps k by 0.01 per frame, so each flight takes about 100 frames whatever the distance.
        for (float k = 0; k <= 1f; k += 0.01f)
        {
            tCam.position = Vector3.Lerp(vPosStart, tTarget.position, k);
            tCam.rotation = Quaternion.Lerp(qRotStart, tTarget.rotation, k);
            yield return true;
        }

        endMove.Invoke();
    }
}

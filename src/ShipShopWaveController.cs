/*
 * Bobs shop ship models on a sine wave, and runs the port shop where money held by MainScript buys
 * upgrades. The wave coroutine records each ship's starting height, then offsets it every frame by
 * a shared phase shifted per ship. Each purchase deducts its price, plays a coin sound, applies
 * its upgrade, and rechecks which buy buttons the new balance still allows.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;


public class ShipShopWaveController : MonoBehaviour
{

    /// <summary>
    /// Records the rest height once so each later move sits around it; mass is the bob amplitude in
    /// local units, and SetStartY must run before SetCurrY.
    /// </summary>
    [Serializable]
    public class strShipMass
    {
        public Transform tShip;
        public float mass;
        private float startY;

        public void SetStartY()
        {
            startY = tShip.localPosition.y;
        }

        public void SetCurrY(float sinA)
        {
            Vector3 cPos = tShip.localPosition;
            cPos.y = startY + Mathf.Sin(sinA) * mass;
            tShip.localPosition = cPos;
        }

    }


    public strShipMass[] ships;

    /// <summary>
    /// The loop never exits and advances the phase by 0.02 per frame, about 314 frames per full
    /// bob; ship i is shifted by 0.5·i, so at sinA 1.0 ship 2 uses 2.0, keeping the ships out of
    /// step.
    /// </summary>
    IEnumerator Start() {
        foreach (var item in ships)
        {
            item.SetStartY();
        }

        float sinA = 0;

        while (true)
        {
            sinA += 0.02f;
            for (int i = 0; i < ships.Length; i++)
            {
                ships[i].SetCurrY(sinA + 0.5f * i);
            }
            yield return true;
        }
    }

}


public class Shop : MonoBehaviour
{

	public NGameMenu Ngame;
	public GameObject MainShip;

	public GameObject btnSpeedAdd;	// Кнопка увеличения ускорения
	public GameObject btnCoresAdd;	// Кнопка величения заряда
	public GameObject btnLifeAdd;	// Кнопка увеличения здоровья
	public GameObject btnCoresCountAdd;	// Кнопка модернизации перезарядки пушек
	public GameObject btnRepairAdd;   // Кнопка ремонта корпуса в дали для корабля
	public GameObject IntoShop;
	public MainScript MainScript;
	public UnityEngine.UI.Text textMainMoney;	// Текст денег в главном меню
	public UnityEngine.UI.Text textLocalMoney;	// Текст локальных денег для покупок
	public UnityEngine.UI.Text textCoresCount;     // Текст количества ядер

	public bool ShopEnterSound;

	/// <summary>
	/// Shows each buy button only if the balance covers its price: repair 100, btnCoresCountAdd 10,
	/// speed 300, cores and life 200. With 250 money every button but speed is shown.
	/// </summary>
	void NewDataMoney()
	{
		textLocalMoney.text = string.Empty + MainScript.Money;

		if (MainScript.Money < 100)
			btnRepairAdd.SetActive(false);
		else
			btnRepairAdd.SetActive(true);

		if (MainScript.Money < 10)
			btnCoresCountAdd.SetActive(false);
		else
			btnCoresCountAdd.SetActive(true);

		if (MainScript.Money < 300)
			btnSpeedAdd.SetActive(false);
		else
			btnSpeedAdd.SetActive(true);

		if (MainScript.Money < 200)
		{
			btnCoresAdd.SetActive(false);
			btnLifeAdd.SetActive(false);
		}
		else
		{
			btnCoresAdd.SetActive(true);
			btnLifeAdd.SetActive(true);
		}

		// Runs after the money check, so the cap of five cores per shot hides the button even when
		// it is affordable.
		if (MainScript.CoresPerShot >= 5)
			btnCoresAdd.SetActive(false);

	}

	public void IntoShopButton()
	{
		// Recomputes button visibility on entry, since the balance may have changed outside the
		// shop.
		Ngame.OnShopEnter();
		MainScript.CASource.enabled = true;
		NewDataMoney();  // Обновляем ценолвую политику
	}

	public void GameFromShop()
	{
		Ngame.GameFromShop();
	}

	/// <summary>
	/// Set in Awake so other scripts can reach the shop from their Start.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		textMainMoney.text = string.Empty + MainScript.Money;
		textCoresCount.text = string.Empty + MainScript.CoresCount;
	}

	public void RefreshMoneyText()
	{ 
		textMainMoney.text = string.Empty + MainScript.Money;
	}

	public void AddMaxSpeed()  // Увеличение меаксимальной скорости
	{
		// Every purchase deducts first and then calls NewDataMoney, so buttons are checked against
		// the new balance; this one raises the player ship's accel by 100, not maxSpeed.
		MainScript.RobMoney(300);
		SoundPlayer.Instance.Play("coins", 1f);
		NewDataMoney();
		textMainMoney.text = string.Empty + MainScript.Money;
		MainShip.GetComponent<ShipPlayer>().accel += 100f;
	}
	public void AddMaxCores()  // Увеличение количества ядер в вылете
	{
		MainScript.RobMoney(200);
		MainScript.CoresPerShot++;
		SoundPlayer.Instance.Play("coins", 1f);
		NewDataMoney();
		textMainMoney.text = string.Empty + MainScript.Money;
	}

	public void AddMaxLife()   // Увеличиение здоровья корабля
	{
		MainScript.RobMoney(200);
		SoundPlayer.Instance.Play("coins", 1f);
		NewDataMoney();
		textMainMoney.text = string.Empty + MainScript.Money;
		MainScript.maxHealth += 20f;
	}

	public void BuyCores()   // Покупка ядер
	{
		MainScript.RobMoney(10);
		SoundPlayer.Instance.Play("coins", 1f);
		NewDataMoney();
		textMainMoney.text = string.Empty + MainScript.Money;
		// Ten cores per purchase for 10 money; the core count text is refreshed only here and in
		// Start.
		MainScript.CoresCount += 10;
		textCoresCount.text = string.Empty + MainScript.CoresCount;
	}

	public void GetRepair()
    {
		MainScript.RobMoney(100);
		SoundPlayer.Instance.Play("coins", 1f);
		NewDataMoney();
		textMainMoney.text = string.Empty + MainScript.Money;
		// Repair goes through the static MainScript instance, unlike the other purchases, which
		// use the MainScript field.
		MainScript.instance.FullHeals();
    }
	public static Shop instance;

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			GameFromShop();
	}

	public void EnterShop()
	{
		// The flag limits the port bell to once per visit; ExitShop clears it so the next entry
		// rings again.
		if (!ShopEnterSound)
		{
			SoundPlayer.Instance.Play("bell of port", 1f);
			ShopEnterSound = true;

		}
		IntoShop.SetActive(true);
	}

	public void ExitShop()
	{
		ShopEnterSound = false;
		IntoShop.SetActive(false);
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar's coins, which are the saved coins that MainScript spends at sea.
/// </summary>
public class MoneyBih : MonoBehaviour
{
    public Text textMoney;

    void Start()
    {
        RefreshText();
    }

    /// <summary>
    /// Takes the price off and returns true only when the coins suffice; otherwise nothing changes.
    /// </summary>
    public bool GetMoney(int price)
    {
        int money = PlayerPrefs.GetInt("Money");
        if (money < price)
        {
            return false;
        }

        PlayerPrefs.SetInt("Money", money - price);
        RefreshText();
        return true;
    }

    void RefreshText()
    {
        textMoney.text = PlayerPrefs.GetInt("Money").ToString();
    }
}

using UnityEngine;

/// <summary>
/// Switches the sea between the game and the port shop's menu.
/// </summary>
public class NGameMenu : MonoBehaviour
{
    public enum NGameState
    {
        GameStarted,
        Shop
    }

    public static NGameMenu Instance;

    public NGameState State;
    public GameObject objShopMenu;

    void Awake()
    {
        Instance = this;
    }

    public void OnShopEnter()
    {
        State = NGameState.Shop;
        objShopMenu.SetActive(true);
    }

    public void GameFromShop()
    {
        objShopMenu.SetActive(false);
        State = NGameState.GameStarted;
    }
}

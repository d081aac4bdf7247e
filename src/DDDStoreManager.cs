using System;
using UnityEngine;

/// <summary>
/// Creates the in-app store with its items; a caller buys and restores through store.
/// </summary>
public class DDDStoreManager : MonoBehaviour
{
    public static DDDStoreManager Instance;

    public DDDItemBase[] items;
    public DDDStoreBase store;

    void Awake()
    {
        Instance = this;
        store = new DDDStoreUIAP();
        store.Init(items);
    }

    public DDDItemBase FindItemByID(string id)
    {
        return Array.Find(items, item => item.id == id);
    }

    public void UpdateItemInformation(DDDItemBase item, string title, string description, string price)
    {
        item.title = title;
        item.description = description;
        item.price = price;
    }
}

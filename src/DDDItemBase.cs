using System;
using UnityEngine.Purchasing;

/// <summary>
/// An in-app item. The title, description and price come from the store once it is initialised.
/// </summary>
[Serializable]
public class DDDItemBase
{
    public string id;
    public string idGooglePlay = "";
    public ProductType type;

    public string title;
    public string description;
    public string price;
}

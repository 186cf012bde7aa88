using UnityEngine;

/// <summary>
/// One store product row of Table_Shop.
/// </summary>
public class ShopData
{
    public int myID;
    public string myName;
    public int nameID;
    public string googleID;
    public string appleID;
    public float price;
    public int count;
}

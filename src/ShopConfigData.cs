/*
 * Serializable shop entry pairing a product name with purchase details, built from a ShopPack,
 * whose details can be flattened into a Hashtable.
 */
#pragma warning disable 618
using UnityEngine;

[System.Serializable]
public class ShopConfigData
{
	public string product;
	public ShopIAPItem detail;

	public ShopConfigData(){}
	/// <summary>
	/// Shares the pack's ShopIAPItem by reference rather than copying its fields.
	/// </summary>
	public ShopConfigData(ShopPack _shopPack)
	{
		product	= _shopPack.product;
		detail	= _shopPack.detail;
	}
}
#pragma warning restore 618

[System.Serializable]
public class ShopPack
{
	public string product;
	public ShopIAPItem detail;
}

[System.Serializable]
public class ShopIAPItem
{
	public string type;
	public string productname;
	public string price;
	public int fish;
	public int coins;
	public int cookies;
	public int ship;
	public int level;
	public WeaponType cat;

	public System.Collections.Hashtable GetProduct()
	{
		// Keys are the field names, and cat is boxed as its enum value.
		return new System.Collections.Hashtable{
			{"type",type}, {"productname",productname}, {"price",price}, {"fish",fish}, {"coins",coins},
			{"cookies",cookies}, {"ship",ship}, {"level",level}, {"cat",cat}
		};
	}
}

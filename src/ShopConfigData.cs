#pragma warning disable 618
using UnityEngine;

[System.Serializable]
public class ShopConfigData
{
	public string product;
	public ShopIAPItem detail;

	public ShopConfigData(){}
	/// <summary>
	/// Copies only product and detail from the pack. A null pack throws.
	/// </summary>
	public ShopConfigData(ShopPack _shopPack)
	{
		product	= _shopPack.product;
		detail	= _shopPack.detail;
	}
}
#pragma warning restore 618

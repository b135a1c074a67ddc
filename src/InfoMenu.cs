/*
 * Shows the discount mark exactly when ProfileManager reports a discount.
 */
using UnityEngine;

public class InfoMenu : Menu {
	public GameObject discountMark;
	
	public void GetDiscountCallback(){
		discountMark.SetActive(ProfileManager.Instance().discount);
	}
}

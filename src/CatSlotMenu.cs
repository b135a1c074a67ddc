/*
 * Rolls the advance slot: it picks one weapon with a chance in proportion to its configured
 * weight, raises that cat's level by one up to catMaxLevel, stores the level in catLevels and
 * shows the gain.
 */
using System;

public class CatSlotMenu : Menu {
	public CatConfig catConfig;
	
	/// <summary>
	/// A weapon with no config entry weighs 0 and is never drawn.
	/// </summary>
	int Weight(Weapon _cat){
		CatConfigData data = catConfig.GetCatData(_cat.type);
		return data == null ? 0 : data.weight;
	}
	
	//draws one cat by its weight and levels it up by one
	public void PerformAdvanceSlot(){
		Weapon[] cats = WeaponManager.Instance().weapons;
		int total = 0;
		foreach(Weapon cat in cats)
			total += Weight(cat);
		// With weights 6, 3 and 1, a draw of 7 passes cat 0 (7-6=1) and stops at cat 1 (1-3<0). If
		// every weight is 0, no cat is picked and nothing changes.
		int draw = new System.Random().Next(total);
		foreach(Weapon cat in cats){
			draw -= Weight(cat);
			if(draw < 0){
				int level = Math.Min(cat.GetLevel() + 1, WeaponManager.Instance().catMaxLevel);
				int gained = level - cat.GetLevel();
				Database.Instance().player.catLevels[(int)cat.type] = level;
				MenuSystem.Instance().catDetailMenu.levelupPanel.ShowCat(cat.type, gained);
				return;
			}
		}
	}
}

/// <summary>
/// Opens itself and shows which cat gained how many levels, for example "cat 1: +7 levels".
/// </summary>
public class LevelupPanel : Menu {
	public void ShowCat(WeaponType _cat, int _levels){
		ShowMenu();
		label.text = string.Format("cat {0}: +{1} levels", _cat, _levels);
	}
}

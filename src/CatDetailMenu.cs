/// <summary>
/// Shows the chosen cat's current level on its label, reading the WeaponManager weapon at index
/// (int)cat.
/// </summary>
public class CatDetailMenu : Menu {
	public WeaponType cat;	//the cat shown
	public LevelupPanel levelupPanel;
	
	public void UpdateText(){
		label.text = string.Format("cat {0}: level {1}", cat, WeaponManager.Instance().weapons[(int)cat].GetLevel());
	}
}

/// <summary>
/// Ready menu with a reference to its discount panel.
/// </summary>
public class ReadyMenu : Menu {
	public Menu discountPanel;
}

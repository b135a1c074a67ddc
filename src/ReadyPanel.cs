/// <summary>
/// Ready panel with a reference to the map panel it can show.
/// </summary>
public class ReadyPanel : Menu {
	public Menu mapPanel;
}

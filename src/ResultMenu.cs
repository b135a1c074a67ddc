/// <summary>
/// Result menu holding the panel shown to new players.
/// </summary>
public class ResultMenu : Menu {
	public Menu newbiePanel;
}

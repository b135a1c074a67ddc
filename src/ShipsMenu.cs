/// <summary>
/// Ships menu holding the board that shows the current ship.
/// </summary>
public class ShipsMenu : Menu {
	public ShipBoard shipBoard;
}

/// <summary>
/// Shows the player's current ship: Start looks it up by curShip, and UpdateText prints id,
/// level/max and state, which needs a ship with that id to exist.
/// </summary>
public class ShipBoard : Menu {
	public ShipData ship;	//the ship shown
	
	public void Start(){
		GetShip();
	}
	
	public void GetShip(){
		ship = Database.Instance().GetShipByID(Database.Instance().player.curShip);
	}
	
	public void UpdateText(){
		label.text = string.Format("ship {0}: level {1}/{2}, {3}", ship.id, ship.level, ship.maxLevel, ship.itemState);
	}
}

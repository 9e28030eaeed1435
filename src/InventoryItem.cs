using UnityEngine;

/// <summary>
/// A pickup that joins the player's inventory on touch and can optionally send a command to another
/// object.
/// </summary>
public class InventoryItem : CallaNixObject {
	
	public enum commEnum {None, Enable, Disable, Play, Stop, Open, Close, ZoomIn, ZoomOut, Switch, Use, Remove, Sound, Activate, Deactivate, ZoomTo, Kill, Execute, Move}
	// ------------- My variables ----------------
	public GameObject pickUpTarget;
	public commEnum pickUpCommand;
	private GameObject player;	// 'Player' GameObject, prisijungti prie 'player' inventoriaus
	private Transform initParent;
	// -------------------------------------------	
	
	void Start () {
		commandsArray = new string[] {"Use", "Remove"};
		// The original parent is remembered so that Drop returns the item to it.
		initParent = transform.parent;
	}
	
	void Update () {

	}
	
	void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Player") {
			if(col.gameObject.GetComponent<Inventory>()) {
				// Jei daiktas yra 'MovableObj' vadinasi platforma ant kurios yra 'InventoryItem', reikia ja isjungti
				if(transform.parent && transform.parent.gameObject.GetComponent<MovableObj>()) {
					transform.parent.gameObject.GetComponent<MovableObj>().Disable();
				}
				col.gameObject.GetComponent<Inventory>().AddItem(gameObject);
				if(!player)
					player = col.gameObject;
				// pickUpTarget must carry an CallaNixObject. The enum name is sent as the command
				// string, for example "Open".
				if(pickUpTarget && pickUpCommand != commEnum.None) {
					pickUpTarget.GetComponent<CallaNixObject>().ExecuteCommand(pickUpCommand.ToString(), null);
				}
			}
			else {
				Debug.LogWarning("Player has no 'Inventory' component");
			}
		}
	}
	
	// Jei 'Player' naudoja sis metodas iskviecamas
	public void Use() {
		// Numetame daikta i salia
		Drop();
		// With no dependTarget, the item stays where its original parent puts it.
		if(dependTarget) {
			// Priskiriame daiktui koordinates 'Dependent Target' vietoje
			transform.position = dependTarget.transform.position;			
		}
	}
	
	// Jei 'Player' isservi sis metodas iskviecamas 
	public void Remove() {
		RemoveFromInventory();
		// Removal from the inventory comes first so that the inventory does not keep a reference
		// to the destroyed object.
		Destroy(gameObject, 0f);
	}
	
	private void Drop() {
		RemoveFromInventory();
		transform.parent = initParent;
	}
	
	// Pasalina nurodyta daikta is 'player' inventoriaus
	private void RemoveFromInventory() {
		// player is only set after a pickup, so calling Use or Remove before any pickup only logs
		// a warning.
		if(player) {
			player.GetComponent<Inventory>().RemoveItem(gameObject);
		}
		else {
			Debug.LogWarning("Player not declared in " + gameObject.name);
		}
	}
}

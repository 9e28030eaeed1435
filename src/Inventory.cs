using UnityEngine;

/// <summary>
/// Fixed-size stack of carried items, filled from index 0. itemsCount is the number of slots in
/// use.
/// </summary>
public class Inventory : MonoBehaviour {
	
	// ------------- My variables ----------------
	public GameObject[] inventoryItems = new GameObject[3];
	private int itemsCount = 0;
	// -------------------------------------------

	// Use this for initialization
	void Start () {

	}
	
	public void AddItem(GameObject item) {
		// When the inventory is full the item is ignored silently, with no parenting and no sound.
		if(itemsCount < inventoryItems.Length) {
			inventoryItems[itemsCount] = item;
			itemsCount++;
			item.transform.parent = transform;
			// Items stack above the holder: the first sits at 1.75, the second at 2.5.
			item.transform.localPosition = new Vector3(0, 1 + 0.75f * itemsCount, 0);
			// The item is halved here, and RemoveItem doubles it again, so every add must be
			// matched by exactly one remove.
			item.transform.localScale = new Vector3(item.transform.localScale.x / 2, item.transform.localScale.y / 2, item.transform.localScale.z / 2);
			// Jei 'InventoryItem' turi 'Rotate'  komponenta, tada jis bus sustabdytas kol jo nera inventoriuje
			if(item.gameObject.GetComponent<Rotate>()) {
				item.gameObject.GetComponent<Rotate>().ExecuteCommand("Stop", null);
				item.gameObject.GetComponent<Rotate>().ResetRotation();
			}
			// Registry.player must have a BotCtrl, or this throws an exception.
			if (item.gameObject.tag == "Key")
				Registry.player.GetComponent<BotCtrl>().PlayKeyAudio();
			else
				Registry.player.GetComponent<BotCtrl>().PlayCardAudio();
		}
	}
	
	public void RemoveItem(GameObject item) {
		bool removeItem = false;
		// Cikle ieskojama 'GameObject' tipui lygiu daiktu inventoriuje
		for(int i = 0; i < itemsCount; i++) {
			// From the matching slot onward, each slot takes its right neighbour's item, which
			// shifts the rest left by one. The last used slot is cleared.
			if(item == inventoryItems[i] && !removeItem)
				removeItem = true;
			// Jei 'item' yra rastas pakeicia vieto (jei 'item' ne paskutinis) 'item' ir 'item + 1' 
			if(removeItem) {
				// Jei daiktas paskutinis masyve pakeicia jo reiksme i 'null'
				if(i == itemsCount - 1) {
					inventoryItems[i] = null;
				}
				// Jei daiktas NE paskutinis masyve pakeicia jo vieta vieta su sekanciu
				else {
					inventoryItems[i] = inventoryItems[i + 1];
				}
			}
		}
		// Jei nauja pokyciu padaryta, tada mazinamas inventoriaus daiktu kiekis
		if(removeItem) {
			// Items that are not found leave the count, scale and rotation unchanged.
			itemsCount--;
			ChangePositions();    
			item.transform.localScale = new Vector3(item.transform.localScale.x * 2, item.transform.localScale.y * 2, item.transform.localScale.z * 2);
			if(item.gameObject.GetComponent<Rotate>()) {
				item.gameObject.GetComponent<Rotate>().ExecuteCommand("Play", null);
			}
		}
	}
	
	public bool ItemExists(GameObject item) {
		bool itemExists = false;
		for(int i = 0; i < itemsCount; i++) {
			if(item == inventoryItems[i]) {
				itemExists = true;
				break;
			}
		}
		return itemExists;
	}
	
	private void ChangePositions() {
		for(int i = 0; i < itemsCount; i++) {
			if(inventoryItems[i]) {
				// After a removal, items are re-spaced 0.5 apart, starting at 1.5.
				inventoryItems[i].transform.localPosition = new Vector3(0.0f, 1 + 0.5f * (i + 1), 0);
			}
		}
	}
}

/*
 * Base holder of preset player placements. GetData returns the live list itself, which subclasses
 * fill in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerPositions : MonoBehaviour {
	protected List< Hashtable > playerData = new List< Hashtable >();
	
	public virtual List<Hashtable> GetData(){
		return playerData;
	}


}

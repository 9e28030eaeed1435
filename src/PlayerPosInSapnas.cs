/*
 * Fills the inherited playerData list with nine preset player placements, 1-based so that index 0
 * is an empty table. All share deltaX 44.11659 and deltaZ -51.07262, which equals each position's
 * z. Entries 5, 7, 8 and 9 face 270 degrees with fw false, and the rest face 90 degrees with fw
 * true.
 */
using UnityEngine;
using System.Collections;

public class PlayerPosInSapnas : PlayerPositions
{
	void Awake () {
		// The table at index 1 receives entry 1; index 0 stays empty.
		playerData.Add(new Hashtable());
		playerData.Add(new Hashtable());
		
		// Indexing playerData[i] depends on the list already holding i+1 tables, which the Add
		// closing each entry ensures. Reordering or dropping one of those Adds shifts or breaks
		// every later index.
		int i = 1;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(66.48242f, 12.41836f, -51.07262f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		// These are stored as boxed floats, so consumers have to unbox them as float; unboxing to
		// double throws InvalidCastException.
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		// moveAxis is a string, while the remaining values are Vector3, bool or float.
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 2;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(90.00497f, 15.44718f, -51.07262f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 3;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(133.6149f, 13.57321f, -51.07262f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 4;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(147.8877f, 17.99934f, -51.07262f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 5;
		playerData[i].Clear();
		// This is the first 270-degree entry. Rotation y, yRot and fw all change together, while
		// positiveDirection and deltaAngle stay as in the 90-degree entries.
		playerData[i].Add("position", new Vector3(107.6834f, 22.5175f, -51.07262f));
		// Here rotation y is exactly 270, matching yRot, while the 90-degree entries store
		// 90.00001 in rotation but 90 in yRot.
		playerData[i].Add("rotation", new Vector3(0f, 270f, 0f));
		playerData[i].Add("fw", false);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 270f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 6;
		playerData[i].Clear();
		// Entry 6 returns to the 90-degree setup with fw true.
		playerData[i].Add("position", new Vector3(80.2161f, 33.48692f, -51.07262f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 7;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(64.82254f, 42.74286f, -51.07262f));
		// Entries 7 to 9 all use the 270-degree setup of entry 5.
		playerData[i].Add("rotation", new Vector3(0f, 270f, 0f));
		playerData[i].Add("fw", false);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 270f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 8;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(53.5022f, 51.3606f, -51.07262f));
		playerData[i].Add("rotation", new Vector3(0f, 270f, 0f));
		playerData[i].Add("fw", false);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 270f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		// Adds the table for the final entry.
		playerData.Add(new Hashtable());
		
		// This is the last entry, so no table follows, and the list ends with ten tables, indices
		// 0 to 9.
		i = 9;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(27.64467f, 50.78719f, -51.07262f));
		playerData[i].Add("rotation", new Vector3(0f, 270f, 0f));
		playerData[i].Add("fw", false);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", 44.11659f);
		playerData[i].Add("deltaZ", -51.07262f);
		playerData[i].Add("yRot", 270f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");

	}
	
}

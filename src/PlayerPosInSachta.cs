/*
 * Fills the inherited playerData list with eight preset player placements, stored 1-based so that
 * index 0 holds an empty table. Each placement is a Hashtable with the same nine keys. All eight
 * face 90 degrees with fw true and share one deltaX and deltaZ, differing only in position.
 */
using UnityEngine;
using System.Collections;

public class PlayerPosInSachta : PlayerPositions
{
	void Awake () {
		// Slot 0 stays empty; this second table is the one filled as entry 1.
		playerData.Add(new Hashtable());
		playerData.Add(new Hashtable());
		
		// Each playerData[i] needs exactly i+1 tables already in the list, which the Add after
		// every entry provides. playerData starts empty from the field initializer, which runs
		// before Awake.
		int i = 1;
		// Clear empties a table that was just created, so it has no effect here; Hashtable.Add
		// would throw on a repeated key.
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(-0.04111571f, -12.10792f, -2.9f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		// fw and positiveDirection are boxed bools, true in all eight entries.
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		// These values are boxed floats, so readers must unbox them as float; a cast straight to
		// double throws.
		playerData[i].Add("deltaX", -34.88908f);
		playerData[i].Add("deltaZ", -2.9f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		// moveAxis is stored as a string, unlike the other values.
		playerData[i].Add("moveAxis", "X");
		// Appends the table that entry 2 fills.
		playerData.Add(new Hashtable());
		
		i = 2;
		playerData[i].Clear();
		// A position z of -2.9 matches deltaZ in every entry.
		playerData[i].Add("position", new Vector3(34.47074f, 7.749242f, -2.9f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", -34.88908f);
		playerData[i].Add("deltaZ", -2.9f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 3;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(65.07597f, -13.42391f, -2.9f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", -34.88908f);
		playerData[i].Add("deltaZ", -2.9f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 4;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(72.27671f, 8.029551f, -2.9f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", -34.88908f);
		playerData[i].Add("deltaZ", -2.9f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 5;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(124.7942f, 11.75369f, -2.9f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", -34.88908f);
		playerData[i].Add("deltaZ", -2.9f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 6;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(188.4381f, 4.800388f, -2.9f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", -34.88908f);
		playerData[i].Add("deltaZ", -2.9f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		i = 7;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(227.5487f, -7.785917f, -2.9f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", -34.88908f);
		playerData[i].Add("deltaZ", -2.9f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");
		playerData.Add(new Hashtable());
		
		// This is the last entry; no table follows it, so the list ends with nine tables, indices
		// 0 to 8.
		i = 8;
		playerData[i].Clear();
		playerData[i].Add("position", new Vector3(249.8321f, -11.45802f, -2.9f));
		playerData[i].Add("rotation", new Vector3(0f, 90.00001f, 0f));
		playerData[i].Add("fw", true);
		playerData[i].Add("positiveDirection", true);
		playerData[i].Add("deltaX", -34.88908f);
		playerData[i].Add("deltaZ", -2.9f);
		playerData[i].Add("yRot", 90f);
		playerData[i].Add("deltaAngle", 90f);
		playerData[i].Add("moveAxis", "X");

	}
	
}

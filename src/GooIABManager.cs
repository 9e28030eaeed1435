/*
 * An empty MonoBehaviour whose OnGUI runs on each GUI pass but draws nothing.
 */
using UnityEngine;

public class GooIABManager : MonoBehaviour {
	
	void OnGUI()
	{
	}
}

using UnityEngine;

/// <summary>
/// On the Hrotorg cutscene camera: once loadMenu is set (by the cutscene or by Skip), the cutscene
/// ends by leaving through the scene's LoadMenu, once.
/// </summary>
public class ChangeCamera : MonoBehaviour {

	public bool loadMenu = false;

	void Update () {
		if (loadMenu) {
			enabled = false;
			Registry.scene.GetComponent<HrotorgScene>().LoadMenu();
		}
	}
}

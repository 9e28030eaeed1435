/*
 * Hides and reveals finish-screen pieces by toggling every child Renderer rather than deactivating
 * objects, so the pieces stay active while invisible. Start hides all three lists. MoveActiveParts
 * later shows the active parts, slides them into place and hides the inactive ones once the slide
 * ends.
 */
using UnityEngine;
using Holoville.HOTween;

public class FinishScreen : MonoBehaviour {

	public GameObject[] disabledParts = new GameObject[10];
	
	public GameObject[] disabledPartsGold = new GameObject[10];
	
	public GameObject[] activeParts = new GameObject[1];
	public GameObject[] inactiveParts = new GameObject[1];
	public Vector3[] activePartsPos = new Vector3[1];
	

	// Use this for initialization
	void Start () {
		DisableObjects(disabledParts);
		DisableObjects(disabledPartsGold);
		DisableObjects(activeParts);
	}

	public void MoveActiveParts(){
		float time = 2;
		EnableObjects(activeParts);
		for (int i = 0; i < activeParts.Length; i++){
			if (activeParts[i]){
				// activePartsPos is indexed in step with activeParts, so it needs at least as many
				// entries.
				HOTween.To(activeParts[i].transform, time, "localPosition", activePartsPos[i]);
			}
		}
		// Waits the same two seconds as the slide before hiding the inactive parts.
		Invoke("DisableInactiveParts", time);
	}

	void DisableInactiveParts(){
		DisableObjects(inactiveParts);
	}


	void DisableObjects(GameObject[] partsArray){
		for (int i = 0; i < partsArray.Length; i++){
			if (partsArray[i]){
				ShowRender(partsArray[i], false);
			}
		}
	}
	
	void EnableObjects(GameObject[] partsArray){
		for (int i = 0; i < partsArray.Length; i++){
			if (partsArray[i]){
				ShowRender(partsArray[i], true);
			}
		}
	}
	
	void ShowRender(GameObject go, bool showR){
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in renderers){
			rend.enabled = showR;
		}
	}
		
}

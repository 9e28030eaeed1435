using UnityEngine;

/// <summary>
/// Character carousel of the player-select screen, on its main camera: steps the shown character
/// (wrapping round) and slides the camera to it, keeping the offset it has to the first one shown.
/// </summary>
public class Swap : MonoBehaviour {

	public GameObject[] objects = new GameObject[3];
	public int curObjNum = 0;
	public float moveTime = 0.5f;

	private Vector3 offset;

	void Awake () {
		// Taken in Awake: PlayerScene.Start may step the carousel before this object's Start.
		offset = transform.position - objects[curObjNum].transform.position;
	}

	public void MoveForward () {
		Show((curObjNum + 1) % objects.Length);
	}

	public void MoveBackward () {
		Show((curObjNum + objects.Length - 1) % objects.Length);
	}

	void Show (int num) {
		curObjNum = num;
		LeanTween.cancel(gameObject);
		LeanTween.move(gameObject, objects[curObjNum].transform.position + offset, moveTime);
	}
}

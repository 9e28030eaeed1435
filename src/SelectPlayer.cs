/*
 * Clicking this object, or pressing Return, stores its id in Registry.active_player_id and then
 * loads the "menu" scene.
 */
using UnityEngine;
using Holoville.HOTween;

public class SelectPlayer : MonoBehaviour
{
	public int id;
	public string theName = "Player";
	
	private void Start ()
	{
		Debug.LogWarning ("Hi, i'm " + theName + " from -> " + gameObject.name);
	}
	
	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Return)) {
			// Every SelectPlayer in the scene polls Return, so one key press runs this on each of
			// them.
			OnMouseDown ();
		}
	}
	
	private void OnMouseDown ()
	{
		Debug.LogWarning (theName + " with id=" + id + " pressed! > " + Time.time);
		Registry.active_player_id = id;
		Application.LoadLevel("menu");
	}
}

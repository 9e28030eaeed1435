/*
 * Draws a row of scene buttons with the immediate-mode GUI, one for each scene-name field that is
 * not empty. Clicking a button loads the level with that name.
 */
using UnityEngine;

public class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// Set to true while Escape is held and never reset in this class.
	/// </summary>
	private bool appPreparedToQuit = false;
	public string Scene1;
	public string Scene2;
	public string Scene3;
	public string Scene4;
	public string Scene5;
	public string Scene6;
	public string Scene7;
	public string Scene8;
	public string Scene9;
	public string Scene10;
	public string Scene11;

	// Use this for initialization
	void Start ()
	{	
	}

	void Update ()
	{
		if (Input.GetKey ("escape")) {
			appPreparedToQuit = true;
		}
	}

	/// <summary>
	/// OnGUI can run several times per frame; each call redraws every button and tests it for a
	/// click.
	/// </summary>
	void OnGUI ()
	{

		// An empty name hides its button; a shown button uses the scene name as its label in a 25
		// by 25 box.
		if (Scene1 != string.Empty) {

			if (GUI.Button (new Rect (20, 10, 25, 25), Scene1)) {
							Application.LoadLevel (Scene1);
			}
				
		}

		if (Scene2 != string.Empty) {
			
			// Buttons sit 80 pixels apart on y 10, so Scene1 is at x 20, Scene2 at x 100 and
			// Scene11 at x 820.
			if (GUI.Button (new Rect (100, 10, 25, 25), Scene2)) {
				Application.LoadLevel (Scene2);
			}
			
		}

		if (Scene3 != string.Empty) {
			
			if (GUI.Button (new Rect (180, 10, 25, 25), Scene3)) {
				Application.LoadLevel (Scene3);
			}
			
		}

		if (Scene4 != string.Empty) {
			
			if (GUI.Button (new Rect (260, 10, 25, 25), Scene4)) {
				Application.LoadLevel (Scene4);
			}
			
		}

		if (Scene5 != string.Empty) {
			
			if (GUI.Button (new Rect (340, 10, 25, 25), Scene5)) {
				Application.LoadLevel (Scene5);
			}
			
		}
		if (Scene6 != string.Empty) {
			
			if (GUI.Button (new Rect (420, 10, 25, 25), Scene6)) {
				Application.LoadLevel (Scene6);
			}
			
		}
		if (Scene7 != string.Empty) {
			
			if (GUI.Button (new Rect (500, 10, 25, 25), Scene7)) {
				Application.LoadLevel (Scene7);
			}
			
		}

		if (Scene8 != string.Empty) {
			
			if (GUI.Button (new Rect (580, 10, 25, 25), Scene8)) {
				Application.LoadLevel (Scene8);
			}
			
		}
		if (Scene9 != string.Empty) {
			
			if (GUI.Button (new Rect (660, 10, 25, 25), Scene9)) {
				Application.LoadLevel (Scene9);
			}
			
		}

		if (Scene10 != string.Empty) {
			
			if (GUI.Button (new Rect (740, 10, 25, 25), Scene10)) {
				Application.LoadLevel (Scene10);
			}
			
		}
		if (Scene11 != string.Empty) {
			
			if (GUI.Button (new Rect (820, 10, 25, 25), Scene11)) {
				Application.LoadLevel (Scene11);
			}
			
		}

	}

}

/*
 * Init must run before controls is used; LoadMenu loads the scene named menu.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour {
	
	protected GameObject 	controls;
	
	public virtual void Init() {
		controls = GameObject.FindWithTag("Controls");
	}
	
	public virtual void LoadMenu() {
		Application.LoadLevel("menu");
	}
	
}

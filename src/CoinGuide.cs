using UnityEngine;

/// <summary>
/// Holds only an axis and direction set in the inspector. It has no behaviour.
/// </summary>
public class CoinGuide : MonoBehaviour {
	public enum axisEnum {X, Z};
	public axisEnum axis;
	public bool positiveDirection = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

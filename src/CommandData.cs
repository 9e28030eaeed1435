using UnityEngine;

/// <summary>
/// Holds per-command values set in the inspector. It has no behaviour of its own.
/// </summary>
public class CommandData : MonoBehaviour {
    public Vector3 position;
    public Vector3 rotation;
    public float zoom;
    
    public bool relativePosition = true;
    public bool relativeRotation = true;

    public float tweenTime = 1.0f;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

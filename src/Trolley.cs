/*
 * Spins up to two wheels at a rate tied to the rigidbody's X speed, and mutes its audio when that
 * speed is low.
 */
using UnityEngine;

public class Trolley : MonoBehaviour {

    public GameObject wheel1;
    public GameObject wheel2;
    private Rotate rot1, rot2;

	// Use this for initialization
	void Start () {
        if(wheel1 && wheel1.GetComponent<Rotate>())
            rot1 = wheel1.GetComponent<Rotate>();
        if (wheel2 && wheel2.GetComponent<Rotate>())
            rot2 = wheel2.GetComponent<Rotate>();
	}

    void Update()
    {
        if (rot1)
            rot1.timeSec = new Vector3(0, 0, 2.4f / rigidbody.velocity.x);
        if (rot2)
            rot2.timeSec = new Vector3(0, 0, 2.4f / rigidbody.velocity.x);

        if (audio)
        {
            // Speed above 0.2 in either direction plays at full volume.
            if (Mathf.Abs(rigidbody.velocity.x) > 0.2f)
            {
                audio.volume = 1f;
            }
            else 
            {
                audio.volume = 0f;
            }
        }
    }
}

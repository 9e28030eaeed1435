/*
 * Orbits this object around a point 10 units along world −x from where it started, turning 120
 * degrees per second about each world axis in turn.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    private Vector3 cp;

    void Start()
    {
        cp = new Vector3(transform.position.x - 10f, transform.position.y, transform.position.z);
    }

    void Update()
    {
		transform.RotateAround(cp, Vector3.forward, 120f * Time.deltaTime);
		transform.RotateAround(cp, Vector3.up, 120f * Time.deltaTime);
		transform.RotateAround(cp, Vector3.right, 120f * Time.deltaTime);
    }
    
    void LateUpdate()
    {}
}

/*
 * Each frame moves this object part of the way toward a point height above the target and distance
 * behind it, or ahead when followBehind is false, in the target's own axes.
 */
using UnityEngine;

public class SmoothFollow2 : MonoBehaviour
{
	public Transform target;
	public float distance = 3.0f;
	public float height = 3.0f;
	public float damping = 5.0f;
	public bool followBehind = true;



	void Update()
	{
		Vector3 newPos;
		if(followBehind)
        {
            newPos = target.TransformPoint(0, height, -distance);
        }
        else
        {
            newPos = target.TransformPoint(0, height, distance);
        }
        transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * damping);
	}
}

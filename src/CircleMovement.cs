/*
 * Logs an obsolete warning on Awake, then moves the object each frame around the position it had
 * at Start. It follows an ellipse in the X–Y or Z–Y plane, and a gizmo marks the circle's lowest
 * point. A Player-tagged collider inside the trigger is parented to the object so it rides along.
 */
using UnityEngine;

public class CircleMovement : MonoBehaviour
{
    private const float TO_RAD = Mathf.PI / 180.0f;

    public enum axisEnum { X, Z };
    public axisEnum axis;

    public float radius = 1.0f;
    public float hMultiplier = 1.0f;
    public float vMultiplier = 1.0f;
    public float speed = 1.0f;

    public float degree;

    private float radian;

    private float x;
    private float y;
    private float z;

    private float x0;
    private float y0;
    private float z0;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        if (renderer != null)
        {

        }

        // At degree 90 the sine is 1, so Update puts y at y0 - radius * vMultiplier, the same
        // point this gizmo marks.
        Vector3 target = new Vector3(transform.position.x, transform.position.y - radius * vMultiplier, transform.position.z);

        Transform cube = transform.Find("Cube Rot");

        if (cube != null)
        {
            Gizmos.DrawWireCube(target, cube.collider.bounds.size);
        }

        Gizmos.DrawLine(transform.position, target);

    }

    void Awake()
    {
        Debug.LogWarning(name + ": 'CircleMovement' is obsolete. Use 'CircularMovement'.");
    }

    // Use this for initialization
    void Start()
    {
        // The centre is captured once, and Update overwrites the position from it every frame.
        x0 = transform.position.x;
        y0 = transform.position.y;
        z0 = transform.position.z;

    }

    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per frame, not per second. For example, degree 355 with speed 10
        // gives 365, which wraps to 5.
        degree += speed;
        degree = degree % 360;
        radian = degree * TO_RAD;

        if (axis == axisEnum.X)
        {
            x = x0 + (Mathf.Cos(radian) * radius * hMultiplier);
            y = y0 - (Mathf.Sin(radian) * radius * vMultiplier);
            z = z0;
        }
        else
        {
            x = x0;
            y = y0 - (Mathf.Sin(radian) * radius * vMultiplier);
            z = z0 + (Mathf.Cos(radian) * radius * hMultiplier);
        }

        transform.position = new Vector3(x, y, z);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Exit sets the parent to null rather than to the player's earlier parent.
            other.transform.parent = transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.transform.parent = null;
        }
    }
}

/*
 * Pushes a rigidbody at constant velocity along world X or Z each physics step, keeping its
 * vertical velocity and freezing the other horizontal axis. Direction is +1 or -1, computed in
 * Start as the product of forward and positiveDirection.
 */
using UnityEngine;

public class MovableObj : MonoBehaviour {
	
	public enum axisEnum {X, Z};
	// ------------- My variables ----------------
	public axisEnum _activeAxis;
	/// <summary>
	/// Both false also gives +1, since -1 * -1 = 1.
	/// </summary>
	public bool forward = true, positiveDirection = true;
	public float speed = 5f;
	[HideInInspector]
	public float escalatorSpeed;
	private int direction;

    private axisEnum activeAxis
    {
        get
        {
            return _activeAxis;
        }
        set
        {
            _activeAxis = value;
            // Setting the axis through this property refreezes the matching axis.
            UpdateConstraints();
        }
    }
	// -------------------------------------------
	
	void Start () {
        direction = GetDirection();
        UpdateConstraints();
	}
	
	void Update () {
	}
	
	void FixedUpdate() {
		if(activeAxis == axisEnum.X)
			rigidbody.velocity = new Vector3(escalatorSpeed * speed * direction, rigidbody.velocity.y, 0);
		else
			rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, escalatorSpeed * speed * direction);
	}
	
	public void Disable() {
		gameObject.SetActive(false);
	}
	
	void UpdateConstraints() {
		if(activeAxis == axisEnum.X) {
			// Frees X and freezes Z while keeping every other constraint bit.
			rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
			rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
		}
		else {
			rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
			rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
		}
	}

    private int GetDirection()
    { return BoolToDirection(forward) * BoolToDirection(positiveDirection); }

    void SetDirection() {
        direction = BoolToDirection(forward) * BoolToDirection(positiveDirection);
    }

    private int BoolToDirection(bool param)
    {
        if (param)
            return 1;
        else
            return -1;
    }
}

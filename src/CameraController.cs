using System.Collections;
using UnityEngine;


/// <summary>
/// Orbit camera for the target: mouse drag orbits it, movement keys ease it back to the side view,
/// a linecast pulls it in front of walls, and the commands tween its distance.
/// </summary>
public class CameraController : CallaNixObject
{
    public GameObject target;
    public float targetHeight = 1.7f;
    public float distance = 12.0f;
    public float offsetFromWall = 0.1f;
    public float maxDistance = 20;
    public float minDistance = .6f;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public float yMinLimit = -80;
    public float yMaxLimit = 80;
    public float zoomRate = 40;
    public float rotationDampening = 3.0f;
    public float zoomDampening = 5.0f;
    public LayerMask collisionLayers = -1;
    public bool lockToRearOfTarget = false;
    public bool allowMouseInputX = true;
    public bool allowMouseInputY = true;
    private float coolDown = 0.5f;
    private float targetRotationAngle = 0.0f;
    [HideInInspector] public bool changeRotation = false;

    private float xDeg = 0.0f;
    private float yDeg = 0.0f;
    private float currentDistance = 0.0f;
    private float desiredDistance = 0.0f;
    private float correctedDistance = 0.0f;
    private bool rotateBehind = false;
    private bool mouseSideButton = false;
    private float pbuffer;
    private float distance0;
    private int tween_id;

    void Awake()
    {
        // These names match the public zoom methods below.
        commandsArray = new string[] { "ZoomIn", "ZoomOut", "ZoomTo" };
    }

    // Use this for initialization
    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        xDeg = angles.y;
        yDeg = angles.x;

        ChangeDistance(distance);

        // Make the rigid body not change rotation
        if (rigidbody)
            rigidbody.freezeRotation = true;

        if (lockToRearOfTarget)
        {
            rotateBehind = true;
        }

        // Kept so ZoomOut can return to the starting distance.
        distance0 = distance;
        // Lets the first RotateBehindTarget read the bot's heading; that method clears the flag
        // again. A target that Update has still to find by its tag is turned to at the first
        // move key.
        changeRotation = true;
        if (target) RotateBehindTarget();
    }

    void Update()
    {
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player");
            Debug.Log("Looking for Player");
        }
    }

    /*
     * Camera logic on LateUpdate to only update after all character
     * movement logic has been handled.
     */

    void LateUpdate()
    {
        if (target == null)
            return;

        // pbuffer counts down to zero and never goes negative.
        if (pbuffer > 0)
        {
            pbuffer -= Time.deltaTime;
        }

        if (pbuffer < 0)
        {
            pbuffer = 0;
        }

        // If either mouse buttons are down, let the mouse govern camera
        // position
        if (GUIUtility.hotControl == 0)
        {
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                if(allowMouseInputX)
                    xDeg += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
                else
                    RotateBehindTarget();

                if(allowMouseInputY)
                    yDeg -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
                if (!lockToRearOfTarget)
                {
                    rotateBehind = false;
                }
            }
            // otherwise, ease behind the target if any of the directional keys are pressed
            else if (Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0 || rotateBehind || mouseSideButton)
            {
                RotateBehindTarget();
            }
        }

        yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);

        // set camera rotation
        Quaternion rotation = Quaternion.Euler(yDeg, xDeg, 0);
        // The step scales with the current distance, so a zoom feels the same near and far. At 12
        // units, a scroll of 0.1, dt 0.02 and zoomRate 40, the camera moves 0.96 units.
        desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        correctedDistance = desiredDistance;

        // calculate desired camera position
        Vector3 vTargetOffset = new Vector3(0, -targetHeight, 0);
        // Subtracting (0, -targetHeight, 0) lifts the orbit centre targetHeight above the target's
        // pivot.
        Vector3 position = target.transform.position - (rotation * Vector3.forward * desiredDistance + vTargetOffset);

        // check for collision using the true target's desired registration point as set by user using height
        RaycastHit collisionHit;
        Vector3 trueTargetPosition = new Vector3(target.transform.position.x, target.transform.position.y + targetHeight, target.transform.position.z);

        // if there was a collision, correct the camera position and calculate the corrected distance
        bool isCorrected = false;
        if (Physics.Linecast(trueTargetPosition, position, out collisionHit, collisionLayers.value))
        {
            // Backs the camera off the hit surface by offsetFromWall, so it does not sit inside
            // the wall.
            correctedDistance = Vector3.Distance(trueTargetPosition, collisionHit.point) - offsetFromWall;
            isCorrected = true;
        }

        // For smoothing, lerp distance only if either distance wasn't corrected, or correctedDistance is more than currentDistance
        currentDistance = !isCorrected || correctedDistance > currentDistance ? Mathf.Lerp(currentDistance, correctedDistance, Time.deltaTime * zoomDampening) : correctedDistance;

        // keep within legal limits
        currentDistance = Mathf.Clamp(currentDistance, minDistance, maxDistance);

        // recalculate position based on the new currentDistance 
        position = target.transform.position - (rotation * Vector3.forward * currentDistance + vTargetOffset);

        //finally Set rotation and position of camera
        transform.rotation = rotation;
        transform.position = position;
    }

    void RotateBehindTarget()
    {
        BotCtrl bot = target.GetComponent<BotCtrl>();
        if (changeRotation && bot)
        {
            if (bot.isRotating)
            {
                targetRotationAngle = bot.toAngle;
            }
            else
            {
                targetRotationAngle = target.transform.eulerAngles.y;
            }
            // The camera sits 90 degrees off the target's heading, and bot.fw picks the side.
            targetRotationAngle += bot.fw ? -90 : 90;
            changeRotation = false;
        }

        float rotAngle = transform.eulerAngles.y;

        xDeg = Mathf.LerpAngle(rotAngle, targetRotationAngle, rotationDampening * Time.deltaTime);

        // stop rotating if the target angle has been reached
        if (targetRotationAngle == rotAngle)
        {
            if (!lockToRearOfTarget)
            {
                rotateBehind = false;
            }
        }
        else
        {
            rotateBehind = true;
        }
    }

    /// <summary>
    /// Wraps the angle by one turn at most, then clamps it.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Sets every distance field, so the wall smoothing starts from the new value. The zoom tweens
    /// call this on each step.
    /// </summary>
    private void ChangeDistance(float dist)
    {
        distance = dist;
        currentDistance = distance;
        desiredDistance = distance;
        correctedDistance = distance;
    }

    public void ZoomIn()
    {
        Hashtable options = new Hashtable();

        options.Add("ease", LeanTweenType.easeOutQuad);
        // Cancels the running zoom first, so two tweens never drive the distance at once. ZoomIn
        // targets 6, ZoomTo 18 and ZoomOut distance0, each over 0.75 s.
        LeanTween.cancel(gameObject, tween_id);
        tween_id = LeanTween.value(gameObject, "ChangeDistance", distance, 6, 0.75f, options);
    }

    public void ZoomOut()
    {
        Hashtable options = new Hashtable();

        options.Add("ease", LeanTweenType.easeOutQuad);
        LeanTween.cancel(gameObject, tween_id);
        tween_id = LeanTween.value(gameObject, "ChangeDistance", distance, distance0, 0.75f, options);
    }

    public void ZoomTo()
    {
        Hashtable options = new Hashtable();

        options.Add("ease", LeanTweenType.easeInOutSine);
        LeanTween.cancel(gameObject, tween_id);
        tween_id = LeanTween.value(gameObject, "ChangeDistance", distance, 18, 0.75f, options);
    }
}

/*
 * Moves the object along a closed loop around the point where it was placed, with a sine offset
 * along one horizontal axis (X or Z) and a cosine offset on Y, while it optionally scans ahead and
 * behind with raycasts for a tagged target. Each frame, Update advances a degree counter at a rate
 * derived from timeSec, and GetNewPosition turns that counter into a world position. The forward
 * and positiveDirection properties recompute the movement sign and tween the yaw whenever facing
 * changes. Start captures the loop centre and stops the gizmos from re-reading the transform. The
 * Dizzy command halts the loop, launches the body and drops the coin, and the object is destroyed
 * when the reused start timer runs out.
 */
using UnityEngine;
using System.Collections;

public class Bee : CallaNixObject {

	private const float X_AXIS_FORWARD_ROTATION_DEGREE = 0;
	private const float X_AXIS_BACKWARDS_ROTATION_DEGREE = 180;
	private const float Z_AXIS_FORWARD_ROTATION_DEGREE = -90;
	private const float Z_AXIS_BACKWARDS_ROTATION_DEGREE = 90;
	private const float X_AXIS_DIZZY_ROTATION_DEGREE = 90;
	private const float Z_AXIS_DIZZY_ROTATION_DEGREE = 0;
	private const float TO_RAD = 0.017453292f;

	protected Animator animator;
	public GameObject apelsinas;
	public GameObject coin;

	public enum axisEnum {X, Z}

	/// <summary>
	/// Setting this through the private property also re-applies the Rigidbody axis freezes, so
	/// only the active axis stays free.
	/// </summary>
	public axisEnum _activeAxis;
	private axisEnum activeAxis {
		get {return _activeAxis;}
		set {
			_activeAxis = value;
			UpdateConstraints();
		}
	}
	private int direction;
	private float hSpeed;
	private Vector3 initHPosition;

	private int rotation_tween_id;

	public bool play = true;

	public bool _forward = true;
	/// <summary>
	/// A change of value starts a yaw tween to the facing angle for the new value; setting the same
	/// value only refreshes direction.
	/// </summary>
	bool forward {
		get {return _forward;}
		set {
			if (_forward != value) {
				RotateTo(ChangeRotationDegree(value));
			}
			_forward = value;
			direction = GetDirection();
			
		}
	}

	public bool _positiveDirection = true;
	bool positiveDirection {
		get {return _positiveDirection;}
		set {
			_positiveDirection = value;
			direction = GetDirection();
		}
	}

	[System.Serializable]
	public class Smart
	{
		public bool enabled = false;
		public string target = "Player";
		public float _rayLength = 5f;
		public float alertTime = 3f;

		/// <summary>
		/// Values below 1 are raised to 1, so the rays always reach at least one unit.
		/// </summary>
		public float rayLength{
			get {return _rayLength;}
			set {_rayLength = value < 1f ? 1f : value;}
		}
		public bool _alert = false;
		public bool alert {
			get {return _alert;}
			// Setting true restarts the countdown at alertTime and setting false zeroes it, so
			// each new sighting extends the alert.
			set {
					_alert = value;
					timeLeftForAlert = _alert ? alertTime : 0f;
				}
		}
		public float timeLeftForAlert;

	}

	public Smart smart;

	public float speed = 2.5f;

	public float leftDistance = 2f;
	public float rightDistance = 2f;
	public float rotationSpeed = 0.5f;

	private bool targetInFwRay = false;
	private bool targetInBackRay = false;


	private bool _isStanding = true;
	public float _waitToStart = 0.5f;
	private bool isDizzy;
	public float DIZZY_TIME = 5f;

	public float dizzyDistance = 1f;
	Vector3 dizzyStartPos;

	float waitToStart {
		get {return _waitToStart;}
		set {
			// Fires only on the transition to exactly zero. For example, 0.1 - 0.3 stores -0.2
			// with no call, then the clamp in Update stores 0 and triggers WaitTimeIsZero.
			if (value == 0 && _waitToStart != 0) {
				WaitTimeIsZero();
			}
			_waitToStart = value;
		}
	}

	int dizzy_tween_id;

	[Range(1,10)]
	public int a = 2;
	[Range(1,10)]
	public int b = 3;
	
	public float radius = 1; 

	[SerializeField] float _timeSec = 6;
	public float timeSec {
		get {return _timeSec;}
		set {
			_timeSec = value;
			UpdateSpeed();
		}
	}

	public float widthMultiplier = 1;
	public float heightMultiplier = 1;
	public bool optimizeCalc = true;
	bool isStanding {
		get {return _isStanding;}
		set {
			_isStanding = value;
		}
	}
			 
	public float degree;
	private float radian; 
	private float spd;
	
	public float rayYPos = 0.25f;

	void Awake ()
	{
		// These names match the public Play, Stop and Dizzy methods.
		commandsArray = new string[] {"Play", "Stop", "Dizzy"}; 
		
		// The serialized _rayLength bypasses the setter's clamp, so the minimum is enforced here.
		if (smart.rayLength < 1 ) smart.rayLength = 1; 
	}

	void Start () {
		direction = GetDirection();
		UpdateConstraints();
		initHPosition = GetInitHPosition();
		inEditor = false;

		// Snaps to the initial facing at once instead of tweening.
		FlipTo(ChangeRotationDegree(forward));
		
		hSpeed = forward ? 1 : -1;
		animator = GetComponent<Animator>();

		if (coin) {
			// The enum is converted by index, with 0 for X and 1 for Z, so the Coin and
			// CircularMovement enums must list their axes in the same order.
			coin.GetComponent<Coin>().activeAxis = (Coin.axisEnum)(activeAxis == axisEnum.X ? 0 : 1);
			coin.GetComponent<Coin>().positiveDirection = positiveDirection;
			CircularMovement cM = coin.GetComponent<CircularMovement>();
			if (cM) {
				cM.activeAxis = (CircularMovement.axisEnum)(activeAxis == axisEnum.X ? 0 : 1);
				cM.UpdateInitPosition(transform.position + new Vector3(0, 1.5f, 0));
			}
			coin.SetActive(false);
		}
		// The loop centre is fixed here. At degree 0 the sine term is 0 and the cosine term is 1,
		// so the object starts radius * heightMultiplier below where it was placed.
		initPosition = GetInitPosition();

		transform.position = GetNewPosition(degree);
		
		UpdateSpeed();

		if (apelsinas) {
			apelsinas.SetActive(false);
		}
	}

	void Update() {

		if (play && waitToStart <= 0 && !isDizzy) {

			if (smart.enabled) {
				FindTargetFw();
				// The backward ray is cast only while alerted, so a target can be noticed behind
				// only after it has been seen ahead or has touched the object.
				if (smart.alert) FindTargetBack();

				if (smart.timeLeftForAlert > 0) {
					smart.timeLeftForAlert -= Time.deltaTime;
				}
				else if (smart.alert) SetAlert(false);
					
			}

			Move();
			
			// With optimization on, spd changes only through the timeSec setter, so edits to
			// _timeSec in the inspector take effect only when this is off.
			if (!optimizeCalc) UpdateSpeed();
			degree += spd * Time.deltaTime;
			transform.position = GetNewPosition(degree);

		}
		else {
			
			// Runs while stopped, waiting or dizzy. After Dizzy, this countdown reaching zero
			// destroys the object.
			if (waitToStart > 0) {
				waitToStart -= Time.deltaTime;
				waitToStart = waitToStart < 0 ? 0 : waitToStart;
			}
			isStanding = true;
		}

		if (coin) {
			CircularMovement cM = coin.GetComponent<CircularMovement>();
			if (cM) {
				// Keeps the coin's circle centred 1.5 units above the object until the coin is
				// dropped.
				cM.UpdateInitPosition(transform.position + new Vector3(0, 1.5f, 0));
			}
		}
		if (animator) {
			animator.SetBool("Dizzy", isDizzy);
		}

	}

	/// <summary>
	/// Gives degrees per second so that one timeSec adds 360/π degrees, which is 2 radians,
	/// multiplied by π to make 2π. With timeSec = 6, spd ≈ 19.1 and a = 1 completes one sine cycle
	/// in 6 s. A zero timeSec freezes the loop instead of dividing by zero.
	/// </summary>
	void UpdateSpeed() {
		spd = timeSec != 0 ? 360f / Mathf.PI / timeSec : 0;
	}

	private Vector3 initPosition;
	Vector3 GetInitPosition() {
		return transform.position;
	}

	float xPos;
	float yPos;
	float zPos;
	/// <summary>
	/// a and b set how many sine and cosine cycles fit in one loop; with a = 2 and b = 3, x
	/// oscillates twice while y oscillates three times.
	/// </summary>
	Vector3 GetNewPosition(float deg) {
		radian = deg * TO_RAD;

		if (activeAxis == axisEnum.X) {
			xPos = initPosition.x - Mathf.Sin(radian * a * Mathf.PI) * radius * widthMultiplier;
			yPos = initPosition.y - Mathf.Cos(radian * b * Mathf.PI) * radius * heightMultiplier; 
			zPos = initPosition.z;
		}
		else {
			xPos = initPosition.x;
			yPos = initPosition.y - Mathf.Cos(radian * b * Mathf.PI) * radius * heightMultiplier; 
			zPos = initPosition.z - Mathf.Sin(radian * a * Mathf.PI) * radius * widthMultiplier;
		}
		
		return new Vector3 (xPos, yPos, zPos);
	}

	void Move() {
		
		if (targetInBackRay) {
				// Turns to face a target found behind. Because this changes forward, the next
				// frame's forward ray points toward the target.
				forward = !forward;
				hSpeed = BoolToDirection(forward);
		}
		
	}

	void Move2() {
	}

	void RotateTo(float degree) {
		Hashtable ht = new Hashtable();
		ht.Add("ease", LeanTweenType.easeOutQuad);
		if (!isDizzy) {
            ht.Add("onComplete", "RotationComplete");
		}
		// Stops any running rotation tween so two yaw tweens do not fight, except when its id
		// equals the dizzy move tween's id.
		if (rotation_tween_id != dizzy_tween_id) {
			LeanTween.cancel(gameObject, rotation_tween_id);
		}
		// LeanTween calls FlipTo by name with each interpolated yaw over rotationSpeed seconds.
		rotation_tween_id = LeanTween.value(gameObject, "FlipTo", transform.eulerAngles.y, degree, rotationSpeed, ht);
		Debug.Log(gameObject.transform.eulerAngles.y + " > " + degree + " : " +Time.time);
		
	}

	void RotationComplete() {

	}

	void FlipTo(float degree) {
		transform.eulerAngles = new Vector3(0, degree, 0);
	}

	float ChangeRotationDegree(bool fw) {
		if (activeAxis == axisEnum.X) {
			return fw ?  X_AXIS_FORWARD_ROTATION_DEGREE : X_AXIS_BACKWARDS_ROTATION_DEGREE;
		}
		return fw ? Z_AXIS_FORWARD_ROTATION_DEGREE : Z_AXIS_BACKWARDS_ROTATION_DEGREE;
	}

	void MoveToDizzyPos(bool to) {
		// First snaps the position onto the initial lane on the cross axis. When moving to the
		// dizzy spot, that snapped point is kept as the return point, and the target then becomes
		// dizzyDistance off the lane, signed by positiveDirection.
		Vector3 targetPos = transform.position;
		if (activeAxis == axisEnum.X) {
			targetPos.z = initHPosition.z;
		}
		else {
			targetPos.x = initHPosition.x;
		}
		if (to) {
			dizzyStartPos = targetPos;
		}
		else {
			targetPos = new Vector3(dizzyStartPos.x, transform.position.y, dizzyStartPos.z);
		}

		if (activeAxis == axisEnum.X) {
			if (to) {
				targetPos = new Vector3(transform.position.x, transform.position.y, initHPosition.z + (dizzyDistance * BoolToDirection(positiveDirection)));
			}				
		}
		else {
			if (to) {
				targetPos = new Vector3(initHPosition.x - (dizzyDistance * BoolToDirection(positiveDirection)), transform.position.y, transform.position.z);
			}
		}
		
		Hashtable ht = new Hashtable();
		if (to) {
			ht.Add("ease", LeanTweenType.easeOutQuad);	
		}
		if (!to) {
			isDizzy = false;
			if (apelsinas) {
				apelsinas.SetActive(false);
			}
		}
		if (rotation_tween_id != dizzy_tween_id) {
			LeanTween.cancel(gameObject, dizzy_tween_id);	
		}
		Debug.Log(gameObject.transform.position + " > " + targetPos + " : " +Time.time);
		dizzy_tween_id = LeanTween.move(gameObject, targetPos, rotationSpeed, ht);
	}

	void OnCompleteDizzyFrom() {
		isDizzy = false;
	}

	void WaitTimeIsZero() {
		if (isDizzy) Destroy(gameObject);
	}

	void FindTargetFw() {
			Vector3 rayPos = transform.position + Vector3.up * rayYPos;
			RaycastHit hit;
			string tag;
			Vector3 dir = activeAxis == axisEnum.X ? Vector3.right : Vector3.forward;
			// The ray runs along world +X or +Z, flipped by forward only. A non-target collider in
			// the way clears the flag, so obstacles block sight.
			if(Physics.Raycast(rayPos, dir * BoolToDirection(forward), out hit, smart.rayLength))
        	{
				tag = hit.collider.gameObject.tag;
				if (tag == smart.target) {
					SetAlert(true);
					targetInFwRay = true;
				}
				else {
					targetInFwRay = false;
				}
				Debug.DrawLine(rayPos, hit.point, Color.green);
			} else {
				targetInFwRay = false;
			}
	}

	void FindTargetBack() {
			Vector3 rayPos = transform.position + Vector3.up * rayYPos;
			RaycastHit hit;
			string tag;
			Vector3 dir = activeAxis == axisEnum.X ? Vector3.right : Vector3.forward;
			if(Physics.Raycast(rayPos, -dir * BoolToDirection(forward), out hit, smart.rayLength))
        	{
				tag = hit.collider.gameObject.tag;
				if (tag == smart.target) {
					SetAlert(true);
					targetInBackRay = true;
				}
				else {
					targetInBackRay = false;
				}
				Debug.DrawLine(rayPos, hit.point, Color.yellow);
			} else {
				targetInBackRay = false;
			}
	}

	void SetAlert(bool val) {
		if (smart.enabled) smart.alert = val; 
	}

	void OnCollisionEnter(Collision collision) {
		// Contact is ignored while dizzy. Otherwise the target receives a Hit command with this
		// object as the source, and the alert starts.
		if (collision.gameObject.tag == smart.target && !isDizzy) {
			collision.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("Hit", gameObject);
			SetAlert(true);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == smart.target && !isDizzy) {
			other.gameObject.GetComponent<CallaNixObject>().ExecuteCommand("Hit", gameObject);
			SetAlert(true);
		}
	}

	public void Play() {
		play = true;
	}

	public void Stop() {
		play = false;
	}

	public void Dizzy() {
		if (!isDizzy) {
			isDizzy = true;
			waitToStart = DIZZY_TIME;
			SetAlert(false);
			
			// Reverses facing first, so the velocity below uses the new direction: 1 unit per
			// second along the active axis plus 2 upward.
			forward = !forward;
			GetComponent<Rigidbody>().velocity = new Vector3((activeAxis == axisEnum.X) ? GetDirection() : 0, 2, (activeAxis == axisEnum.Z) ? GetDirection() : 0);
			if (apelsinas) {
				apelsinas.SetActive(true);
			}
			if (coin) {
				DropCoin();
			}
		}
	}

	void DropCoin() {
		CircularMovement cM = coin.GetComponent<CircularMovement>();
		if (cM) {
			cM.UpdateInitPosition(transform.position + new Vector3(0, 1.5f, 0));
			cM.play = true;
		}
		// Reparenting keeps the coin in the scene when this object is destroyed. Clearing the
		// reference stops Update from moving it and prevents a second drop.
		coin.transform.parent = transform.parent;
		coin.SetActive(true);

		coin = null;
	}

	void UpdateConstraints() {
		if (activeAxis == axisEnum.X) {
            // Frees the active axis and freezes the other, so physics can move the object only
            // within its plane.
            GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionX;
			GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
		}
		else {
			GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionX;
			GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionZ;
		}
	}

	Vector3 GetInitHPosition() {
		return transform.position;
	}

	int GetDirection() {
		// Multiplies the two signs, so forward with positiveDirection false gives -1.
		return BoolToDirection(forward) * BoolToDirection(positiveDirection);
	}

	int BoolToDirection(bool param) {
		return param ? 1 : -1;
	}

	float GetDizzyRotationDegree() {
		float degree = (activeAxis == axisEnum.X ? X_AXIS_DIZZY_ROTATION_DEGREE : Z_AXIS_DIZZY_ROTATION_DEGREE);
		// Adds 180 for the negative direction. For example, the X axis gives 90 or 270.
		return positiveDirection ? degree : degree + X_AXIS_BACKWARDS_ROTATION_DEGREE;
	}

	public float gizmosOffsetY = -0.2f;

	public int gizmosPathSegments = 72;

	private bool inEditor = true;

	void OnDrawGizmos() {	
		// Before Start, the gizmo follows the object as it is moved in the editor; after Start, it
		// draws around the fixed runtime centre.
		if (inEditor) {
			initPosition = GetInitPosition();
		}
		Gizmos.color = Color.red;
		Gizmos.DrawLine(initPosition, GetNewPosition(0));
		if (gizmosPathSegments < 3 ) gizmosPathSegments = 3;
		// Splits the 360/π-degree period into equal steps, and the last segment ends at degree 0
		// to close the loop.
		float deg = 360f / Mathf.PI / gizmosPathSegments;
		for (int x = 0; x < gizmosPathSegments; x++) {
			Vector3 end;
			if (x < gizmosPathSegments - 1) {
				end = GetNewPosition(deg * (x+1));
			}
			else {
				end = GetNewPosition(0);
			}
			Gizmos.DrawLine(GetNewPosition(deg * x), end);
		}

		Gizmos.color = Color.green;
		Gizmos.DrawLine(initPosition, GetNewPosition(degree));
		float sphereRadius = 0.15f;
		Gizmos.DrawSphere (GetNewPosition(degree), sphereRadius);
	}
}

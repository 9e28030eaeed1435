/*
 * Moves a platform character along one world axis at a time, X or Z, and turns it between the two
 * axes. Each FixedUpdate merges keyboard, analog-stick and on-screen button input into a
 * horizontal value h, sets the rigidbody velocity along moveAxis, applies jump, wall-jump and rope
 * impulses, and raycasts down, forward and back to refresh ground, wall, box and edge flags before
 * passing them to the Animator. Update turns the character when its facing changes by tweening
 * yRot through the iTween callbacks startToValue, updateToValue and completeToValue, and counts
 * down the disabled-controls and hit timers. The axis-change methods store the fixed cross-axis
 * coordinate in deltaX or deltaZ, and CorrectPosInHAxis re-applies it every physics step. The
 * static Registry holds saved player slots and the current axis and facing sign.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class BotCtrl : CallaNixObject
{
	
	public float DirectionDampTime = .15f;
	[System.NonSerialized]
	protected Animator animator;
	/// <summary>
	/// Applied to animator.speed once in Start.
	/// </summary>
	public float AnimSpeed = 1.2f;
	public float MoveSpeed = 1.5f;
	public float rotSpeed = 90;
	public float JumpHeight = 70F;
	public int id = 0;
	private CapsuleCollider col;
	/// <summary>
	/// Multiplier on defaultSpeed while a box is close ahead; with the default speed of 5 this
	/// gives 1.875.
	/// </summary>
	private const float SPEED_NEAR_BOX = .375f;
	/// <summary>
	/// Multiplier on defaultSpeed in water, 2.5 with the default speed; the box multiplier wins
	/// when both apply.
	/// </summary>
	private const float SPEED_IN_WATER = .5f;
	/// <summary>
	/// Number of Update frames the IsHit animator bool stays set after Hit before Update clears it.
	/// </summary>
	private const int IS_HIT_FRAMES_COUNT = 3;
	/// <summary>
	/// Minimum seconds between two landing sounds.
	/// </summary>
	private const float GROUND_AUDIO_DELAY = 1f;
	private float h;
	private float v;
	/// <summary>
	/// Last value produced by an on-screen Left/Right button; after release it decays toward zero
	/// so movement eases out instead of stopping dead.
	/// </summary>
	private float h_buffer;
	private bool checkBuffer;
	private AnimatorStateInfo baseCurrentState;
	private AnimatorStateInfo baseNextState;
	private AnimatorStateInfo otherMovesCurrentState;
	/// <summary>
	/// Facing along the path: true means facing the path's forward way, which becomes world +axis
	/// or -axis depending on positiveDirection.
	/// </summary>
	public bool fw = true;
	public bool useCurves = false;
	Transform grabbableObj;
	/// <summary>
	/// Request for Update to turn the character around whatever the input is; set by wall jumps and
	/// by axis changes during a backward knockback.
	/// </summary>
	bool flip_fw = false;

	[HideInInspector]
	public float deltaX;
	[HideInInspector]
	public float deltaZ;

	/// <summary>
	/// Treated as the X axis only when exactly "X"; any other value takes the Z branches.
	/// </summary>
	public string moveAxis = "Z";

	public float yRot = 0;
	//для плавности поворотов
	[HideInInspector]
	public bool isRotating;
	[HideInInspector]
	public float fromAngle;
	[HideInInspector]
	public float toAngle;
	/// <summary>
	/// 90 when moving along X and 0 along Z; added to every yaw the component computes.
	/// </summary>
	public float deltaAngle = 0;
	/// <summary>
	/// Whether the path's forward way points along the positive world axis; false adds 180 degrees
	/// through directionAngle.
	/// </summary>
	public bool positiveDirection = true;
	/// <summary>
	/// Current horizontal speed; StopNearWall recomputes it from defaultSpeed each physics step.
	/// </summary>
	public float speed = 5f;
	/// <summary>
	/// World sign of the facing along moveAxis, the product of the fw and positiveDirection signs;
	/// raycasts and pushes use it.
	/// </summary>
	int direction = 1;
	float directionAngle = 0;
	/// <summary>
	/// Duration in seconds of the turn-around tween.
	/// </summary>
	private float flipSpeed = 0.3f;

	/// <summary>
	/// Set whenever the axis or saved state changes; consumed by FixedUpdate once no tween is
	/// running.
	/// </summary>
	bool preparedToChangeCameraRotation = false;

	public bool disabledControls;
	/// <summary>
	/// Seconds left until Update clears disabledControls; Update leaves controls disabled while
	/// isDizzy is set.
	/// </summary>
	public float timeToEnableControls;

	[HideInInspector]
	public float defaultSpeed;

	public bool useAnalogJoystick;

	public bool usePlatformerControls = false;

	/// <summary>
	/// Physics steps since takeoff; the jump impulse fires when it equals 1. Rope and climb
	/// releases set it to 2 so that branch is skipped.
	/// </summary>
	public int count = 0;
	RaycastHit hit;
	/// <summary>
	/// Shared by the forward and back rays; each ray copies what it needs out of it before the
	/// other runs.
	/// </summary>
	RaycastHit hit_fw;
	public bool inAir = false;
	/// <summary>
	/// Seconds since the jump press; landing is only accepted once it exceeds 0.2, so the steps
	/// just after takeoff, while the ground is still within 0.7, do not clear inAir.
	/// </summary>
	float airTime = 0;
	bool enableTimer = false;
	Vector3 origin;
	/// <summary>
	/// Ray hit distances, reset to 1 when the ray hits nothing within 10 units.
	/// </summary>
	float distanceFw = 1, distanceBk = 1;
	/// <summary>
	/// Measured from 0.5 above the pivot, so about 0.5 means standing on the ground.
	/// </summary>
	public float distanceFromGround = 0;
	public float distanceFromGroundFw = 0;
	/// <summary>
	/// Closer than this to a wall the character is stopped and nudged back; minDistOnWall is the
	/// closer distance kept while clinging to a wall.
	/// </summary>
	private float minDistFromWall = 0.5f;
	private float minDistOnWall = 0.21f;
	/// <summary>
	/// Absolute component of the hit normal along moveAxis, 0 to 1; near 1 means a surface square
	/// to the path.
	/// </summary>
	float hitAngle;
	float groundAngle;
	[HideInInspector]
	public float thrustTime = 0;

	enum wallEnum { Right, Left, None };
	wallEnum wallSlide = wallEnum.None;
	public enum edgeEnum { Right, Left, None };
	public edgeEnum edgeFacing = edgeEnum.None;
	/// <summary>
	/// Armed by checkWallSlide when a wall slide begins and consumed by the next wall jump, which
	/// gets a 1.5 impulse instead of 1.
	/// </summary>
	public bool secondJump = false;

	/// <summary>
	/// True while clinging to a wall that is still farther than minDistOnWall + 0.02, so
	/// PushFromWall moves the character in toward it.
	/// </summary>
	bool pushToMinDist = false;

	/// <summary>
	/// Added to h before scaling by speed, so it moves the character even with no input.
	/// </summary>
	[HideInInspector]
	public float escalatorSpeed = 0;

	/// <summary>
	/// Lower limit for vertical velocity; faster falls are clamped at the end of FixedUpdate.
	/// </summary>
	public float minVelocityY = -10;

	bool isFullOnWall = false;
	float colRadius;

	bool isNearEdge = false;
	/// <summary>
	/// Set once the edge animation plays; keeps NearEdge off until the front ray again sees ground
	/// within 1.5.
	/// </summary>
	bool isAfterEdgeAnimation = false;

	bool isOnGround = false;
	bool isNearWall = false;
	public bool isNearBox = false;

	/// <summary>
	/// Recomputed every step as hanging on an object tagged "edge".
	/// </summary>
	public bool isOnEdge = false;
	[HideInInspector]
	public bool isHanging = false;
	/// <summary>
	/// Object currently hung from; the code expects it to carry a Rope component.
	/// </summary>
	public Transform hangObj;

	public bool isInTunnel = false;
	public bool isInWater = false;

	public float velocityY = 0;

	/// <summary>
	/// Keeps the Jump animator bool set for two physics steps after it is raised.
	/// </summary>
	int jumpFrames = 0;
	/// <summary>
	/// Layer and tag of whatever the forward ray hit, -1 and an empty string when it hit nothing.
	/// </summary>
	public int fwRayObjLayer = -1;
	public string fwRayObjTag;

	public int backRayObjLayer = -1;
	public string backRayObjTag;

	/// <summary>
	/// Raycast mask built once by SetFinalMask.
	/// </summary>
	int finalMask;

	GameObject smoke;
	ParticleSystem smokePS;

	int is_hit_current_frame = 0;
	/// <summary>
	/// Set by Hit when the character faces the attacker; ForceInJump then pushes opposite to the
	/// facing.
	/// </summary>
	bool pushBackwards = false;

	/// <summary>
	/// Cleared by ForceInJump when thrustTime runs out, so it lasts as long as the knockback.
	/// </summary>
	public bool isHit = false;
	[HideInInspector]
	public bool isDizzy = false;

	public AudioClip coinAudio;
	public AudioClip cardAudio;
	public AudioClip keyAudio;
	public AudioClip ouchAudio;
	public AudioClip breakAudio;
	public AudioClip pickAudio;
	public AudioClip jumpAudio;
	public AudioClip groundAudio;

	float groundAudioDelay = 0f;

	void Awake() {
		// The inherited commandsArray lists Hit, DizzyOn and DizzyOff. Direction and the ray mask
		// are set here so they exist before the first physics step.
		commandsArray = new string[]{"Hit", "DizzyOn", "DizzyOff"};
		if (gameObject.tag != "Player")
			gameObject.tag = "Player";
		SetDirection ();
		SetFinalMask ();
	}
	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator>();
		animator.speed = AnimSpeed;
		if (animator.layerCount > 1) 
			animator.SetLayerWeight(1, 1);
		col = GetComponent<CapsuleCollider> ();
		colRadius = col.radius;
		// Start fixes the collider at height 1.3 centred at 0.62; Update writes the same height
		// again every frame.
		col.center = new Vector3 (0, 0.62f, 0);
		col.height = 1.1f + 0.2f;
		deltaX = transform.position.x;
		deltaZ = transform.position.z;

		// Keeps the inspector speed, because StopNearWall overwrites speed with scaled values
		// every step.
		defaultSpeed = speed;

		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		deltaAngle = (moveAxis == "X") ? 90 : 0;

		// Fills save slot 0 only if it is still empty.
		savePlayerData ();
		updateRegistry ();

		groundAudioDelay = GROUND_AUDIO_DELAY;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns to forward when input is positive while facing back and no thrust is active, or
		// when flip_fw forces a turn. If a tween is already running only fw changes, and
		// FixedUpdate snaps the yaw once it ends.
		if ((h > 0 && !fw && thrustTime <= 0) || (flip_fw && !fw)){
			fw = true;
			if (!isRotating) {
				fromAngle = yRot;
				
				// On X with positiveDirection false, the back-facing yaw is 90 and the target is
				// 270; adding 360 makes the tween run from 450 down to 270 and so sets which way
				// it turns.
				if (!positiveDirection && fw)
					fromAngle += 360;
				
				toAngle = 0 + deltaAngle + directionAngle;
				iTween.ValueTo(gameObject, iTween.Hash("from", fromAngle, "to", toAngle, "time", flipSpeed, 
				                                       "onstart", "startToValue", "oncomplete", "completeToValue", "onupdate", "updateToValue"));
			}
			Registry.returnActiveAxis();
			flip_fw = false;
		}
		else if ((h < 0 && fw && thrustTime <= 0) || (flip_fw && fw)) {
			fw = false;
			if (!isRotating) {
				fromAngle = yRot;
				
				if (!positiveDirection && fw)
					fromAngle += 360;
				
				toAngle = 180 + deltaAngle + directionAngle;
				iTween.ValueTo(gameObject, iTween.Hash("from", fromAngle, "to", toAngle, "time", flipSpeed, 
				                                       "onstart", "startToValue", "oncomplete", "completeToValue", "onupdate", "updateToValue"));
			}
			Registry.returnActiveAxis();
			flip_fw = false;
		}

		// Feet more than 0.05 above the ground with almost no vertical speed, while not hanging or
		// in a tunnel: logs it and resets the collider height.
		if (distanceFromGround - 0.5f > 0.05f) {
			if (Mathf.Abs(rigidbody.velocity.y) < 0.01f && !isHanging && !isInTunnel) {
				Debug.Log ("Velocity bug! > " + Time.time);
				col.height = 1.3f;
			}
		}
		// Runs in Update, so secondJump and wallSlide come from the ground distance and wall flag
		// set by the last physics step.
		checkWallSlide();

		if (timeToEnableControls > 0) {
			timeToEnableControls -= Time.deltaTime;
		} else {
			timeToEnableControls = 0;
			if (!isDizzy)
				disabledControls = false;
		}

		// Counts IsHit down to zero; the animator bool is cleared only after the count is spent.
		if (is_hit_current_frame > 0) {
			if (is_hit_current_frame == 2) {
				Debug.Log("Player velocity = " + rigidbody.velocity.y.ToString("F6"));
			}
			is_hit_current_frame--;
		}
		else {
			animator.SetBool("IsHit", false);
		}

		col.height = 1.3f;
	}

	void FixedUpdate ()
	{
		// Recomputed first because Update may have changed fw since the last step.
		SetDirection ();

		float p_dir = BoolToDirection(positiveDirection);
		float jump_height = 0;
		VCButtonBase jButton = VCButtonBase.GetInstance("A");
		VCAnalogJoystickBase analogStick = VCAnalogJoystickBase.GetInstance("stick");
		
		h = Input.GetAxis ("Horizontal");
		v = Input.GetAxis ("Vertical");
		// The analog stick is read only when both keyboard axes are exactly zero.
		if (h == 0 && v == 0 && analogStick) {
			h = analogStick.AxisX;
			v = analogStick.AxisY;
		}

		// Any axis input cancels a decaying button value.
		if (h != 0) {
			h_buffer = 0;
		}

		// Left ramps h to -1 over 0.5 s of holding, Right to 1 over 1 s. Right is read last, so it
		// wins when both are held, and the buffer decays only when neither is held.
		bool isLeftHeld = false;
		VCButtonBase leftButton = VCButtonBase.GetInstance("Left");
		if (leftButton) {
			if (leftButton.HoldTime > 0) {
				h = -Mathf.Clamp(leftButton.HoldTime * 2, 0, 1);
				h_buffer = h;
				checkBuffer = false;
				isLeftHeld = true;
			} else {
				checkBuffer = true;
			}
		}
		VCButtonBase rightButton = VCButtonBase.GetInstance("Right");
		if (rightButton) {
			if (rightButton.HoldTime > 0) {
				h = Mathf.Clamp(rightButton.HoldTime, 0, 1);
				h_buffer = h;
				checkBuffer = false;
			} else {
				checkBuffer = !isLeftHeld;
			}
		}

		// Decays 3 × fixedDeltaTime per step; with a 0.02 s step a full value of 1 reaches zero in
		// about 17 steps.
		if (checkBuffer && h_buffer != 0) {
			if (Mathf.Abs(h_buffer) < Time.fixedDeltaTime * 3) {
				h_buffer = 0;
			}
			else {
				h_buffer -= (h_buffer > 0) ? Time.fixedDeltaTime * 3 : -Time.fixedDeltaTime * 3;
			}
			h = h_buffer;
		}

		if (disabledControls)
			h = v = 0;

		directionAngle = (positiveDirection)?0:180;

		// Speed for the Animator is the magnitude of h; vertical input does not move the
		// character.
		v = Mathf.Abs (h);

		if (jumpFrames > 0) 
			jumpFrames--;
		if (jumpFrames == 0)
			animator.SetBool ("Jump", false);

		// h already carries the sign relative to the path, so it is scaled by p_dir rather than
		// direction; with h = 1, speed 5 and positiveDirection false the axis velocity is -5.
		if (thrustTime <= 0 && !isHanging) {
			if (moveAxis == "X") {
				rigidbody.velocity = new Vector3 ((h + escalatorSpeed) * speed * p_dir, rigidbody.velocity.y, 0);
			}
			else {
				rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, (h + escalatorSpeed) * speed * p_dir);
			}
		}
		else if (isHanging && hangObj) {
			if (thrustTime > 0) {
				thrustTime = 0;
			}
			if (h != 0) {
				hangObj.transform.GetComponent<Rope>().movingDirection = (h > 0) ? 1 : -1;
			}
			else {
				hangObj.transform.GetComponent<Rope>().movingDirection = 0;
			}
			hangObj.transform.GetComponent<Rope>().userInput = h != 0;
		}

		if (Input.GetButtonDown ("Jump") || (jButton && jButton.PressBeganThisFrame)) {
			if (isHanging){
				ReleaseHangObj ();
				// jump_height is a multiplier for the upward force applied further down; 9.8 gives
				// one full jump impulse off the rope.
				jump_height = 9.8f;
				count = 2;
			}
		}
		animator.SetBool ("ClimbUp", false);
		// On an edge, pushing away from it by more than 0.5 drops the character, and pushing
		// toward it by more than 0.1 climbs up with a 0.75 jump impulse.
		if (isOnEdge) {
			if ((h < -0.5 && edgeFacing == edgeEnum.Right) || (h > 0.5 && edgeFacing == edgeEnum.Left)) {
				if (isHanging) {
					ReleaseHangObj ();
				}
			}
			if ((h > 0.1 && edgeFacing == edgeEnum.Right) || (h < -0.1 && edgeFacing == edgeEnum.Left)) {
				if (isHanging) {
					ReleaseHangObj ();
					animator.SetBool ("ClimbUp", true);
					jump_height = 0.75f * 9.8f;
					count = 2;
				}
			}
		}

		// A press on the ground only starts the air timer; the impulse follows through count. A
		// press in the air next to a wall with secondJump armed sets count to 1 so the impulse
		// fires this same step, and flip_fw plus 0.9 s of thrust send the character off along the
		// new facing.
		if (Input.GetButtonDown ("Jump") || (jButton && jButton.PressBeganThisFrame)) {
			if (!inAir) {
				Debug.Log ("Jump! > " + count);
				inAir = true;
				enableTimer = true;
			}
			else {
				if (isNearWall && secondJump) {
					count = 1;
					flip_fw = true;
					thrustTime = 0.9f;
				}
			}
		}

		// For a ground jump, count becomes 1 at the end of the press step, so the impulse lands on
		// the following step. Tunnels block it.
		if (count == 1 && !isInTunnel) {
			if (secondJump) {
				animator.SetBool("SecondJump", true);
				jump_height = 1.5f * 9.8f;
				secondJump = false;
			}
			else {
				jump_height = 1f * 9.8f;
			}
			animator.SetBool ("Jump", true);
		}
		else {
			animator.SetBool("SecondJump", false);
		}
		// The impulse is JumpHeight * jump_height, so with the default 70 a normal jump adds 686
		// units of force and a wall jump 1029.
		if (jump_height > 0 && !isHit && !isDizzy && !disabledControls) {
			rigidbody.AddForce (Vector3.up * JumpHeight * jump_height);
			animator.SetBool ("Jump", true);
			// The jump sound plays on about half of the jumps.
			if (Random.value < 0.5)
				PlayJumpAudio();
		}

		// Falling next to a wall while airborne counts as clinging: drag 10 slows the fall, and
		// the character is drawn in until it is within 0.23 of the wall.
		if (inAir) {
			count++;
			if ((rigidbody.velocity.y < 0) && isNearWall && !isOnGround && !isOnEdge) {
				//нужно зацепиться !!
				rigidbody.drag = 10;
				animator.SetBool ("OnWall", true);
				pushToMinDist = (distanceFw > minDistOnWall + 0.02f);
				if (!pushToMinDist)
					isFullOnWall = true;
			} else {
				rigidbody.drag = 0;
				animator.SetBool ("OnWall", false);
				pushToMinDist = false;
				isFullOnWall = false;
			}

			
		} else {
			//в воздухе еще не был
			count = 0;
			rigidbody.drag = 0;
			animator.SetBool ("OnWall", false);
			pushToMinDist = false;
			isFullOnWall = false;
		}


		bool wasOnGround = isOnGround;
		origin = transform.position + Vector3.up * 0.5f;
		// Ground ray from 0.5 above the pivot, 10 units long; a hit closer than 0.7 counts as
		// standing.
		if (Physics.Raycast(origin, -Vector3.up, out hit, 10, finalMask)) {
			if (hit.distance < 0.7f && airTime > 0.2f) {
				inAir = false;
				enableTimer = false;
			}
			Debug.DrawLine (origin, hit.point, Color.red);
			if (hit.distance < 0.7f && !isOnGround) {
				isOnGround = true;
			}
			else if (hit.distance >= 0.7f && isOnGround){
				isOnGround = false;
			}
			distanceFromGround = hit.distance;
			if (inAir) {
				groundAngle = 0;
			} else {
				groundAngle = GetHitAngle (hit.normal) * 100;
			}
		} else {
			isOnGround = false;
			groundAngle = 90;
		}

		animator.SetBool ("OnGround", isOnGround);

		// Landing sound only on the step the ground is reached and only once the delay has run
		// out; the delay is clamped to exactly 0 so this equality test can succeed.
		if (isOnGround && !wasOnGround && (groundAudioDelay == 0)) {
			PlayGroundAudio();
			groundAudioDelay = GROUND_AUDIO_DELAY;
		}

		if (groundAudioDelay > 0) {
			groundAudioDelay -= Time.fixedDeltaTime;
		}
		else {
			groundAudioDelay = 0;
		}


		// Inside FixedUpdate, Time.deltaTime returns the fixed step.
		if (enableTimer)
			airTime += Time.deltaTime;
		else
			airTime = 0;

		CorrectPosInHAxis ();
		// Snaps the yaw only when no tween is running; for example, facing back on X with
		// positiveDirection false gives 180 + 90 + 180 = 450, which wraps to 90.
		if (!isRotating) {
			if (fw) {
				yRot = 0 + deltaAngle + directionAngle;
			} else {
				yRot = 180 + deltaAngle + directionAngle;
			}
			if (yRot >= 360) {
				yRot -= 360;
			}
			transform.eulerAngles = new Vector3(0, yRot, 0);
			if (preparedToChangeCameraRotation) {
				Camera.main.transform.GetComponent<CameraController>().changeRotation = true;
				preparedToChangeCameraRotation = false;
			}
		}

		if (animator) {
			animator.SetFloat ("Speed", v);
			baseCurrentState = animator.GetCurrentAnimatorStateInfo (0);
			baseNextState = animator.GetNextAnimatorStateInfo (0);
			if (animator.layerCount > 1)
				otherMovesCurrentState = animator.GetCurrentAnimatorStateInfo (1);
			animator.SetBool("OnEdge", isOnEdge);
			
			if (jButton && jButton.PressBeganThisFrame && !inAir && !isInTunnel)
				animator.SetBool("Jump", true);
			if (Input.GetButtonDown("Jump") && !inAir && !isInTunnel)
				animator.SetBool("Jump", true);
			// NearEdge is raised only from the idle or locomotion states and not again until
			// isAfterEdgeAnimation is cleared.
			if ((baseCurrentState.IsName("Base.Idle") || baseCurrentState.IsName("Base.Locomotion")) && isNearEdge && !isAfterEdgeAnimation) {
				animator.SetBool("NearEdge", true);
			}
			else {
				animator.SetBool("NearEdge", false);
			}
			if (baseCurrentState.IsName("Base.prie_krasto")) {
				isAfterEdgeAnimation = true;
			}
			if (isOnGround) {
				animator.SetBool("OnWall",  false);
			}
			animator.SetBool("Forward", fw);
			animator.SetBool("NearBox", isNearBox);
			animator.SetBool("InAir", inAir);
			if (animator.GetBool("Jump") && jumpFrames == 0) {
				jumpFrames = 2;
			}
		}

		// ForceInJump runs before StopNearWall so a wall can still zero the thrust velocity, and
		// PushFromWall uses the distanceFw that StopNearWall has just measured.
		ForceInJump ();
		StopNearWall ();
		CheckBackDistance ();
		CheckFrontEdge ();
		PushFromWall ();

		isOnEdge = isHanging && hangObj.tag == "edge";
		// Outside tunnels the collider is narrower in the air, 0.15 against 0.31 on the ground.
		if (!isInTunnel)
			col.radius = (isOnGround) ? 0.31f : 0.15f;
		else
			col.radius = 0.31f;
		//applying var values to animator
		setAnimatorValues ();

		updateRegistry ();

		// Clamps fall speed; with the default limit nothing falls faster than 10 units per second.
		if (rigidbody.velocity.y < minVelocityY)
			rigidbody.velocity = new Vector3 (rigidbody.velocity.x, minVelocityY, rigidbody.velocity.z);
		velocityY = rigidbody.velocity.y;
	}

	/// <summary>
	/// iTween calls this and the next two methods by the names given in the hash: isRotating holds
	/// off the yaw snapping in FixedUpdate while the tween runs.
	/// </summary>
	void startToValue() {
		isRotating = true;
	}
	void completeToValue() {
		isRotating = false;
	}
	void updateToValue(float newValue) {
		yRot = newValue;
		transform.eulerAngles = new Vector3 (0, yRot, 0);
	}

	/// <summary>
	/// coords[0] is the new X and coords[1] the new Z; the character switches axis and keeps its
	/// facing.
	/// </summary>
	void ChangeAxis(float[] coords) {
		if (moveAxis == "X") {
			ChangeAxisToZ(coords[0]);
		}
		else {
			ChangeAxisToX(coords[1]);
		}
	}

	/// <summary>
	/// If something is within 0.5 behind, facing is flipped first; the turn side then depends on
	/// the resulting facing.
	/// </summary>
	void ChangeAxisToRight0(float[] coords) {
		if (distanceBk < 0.5f) {
			fw = !fw;
		}
		if (fw) {
			ChangeAxisToRight(coords);
		}
		else {
			ChangeAxisToLeft(coords);
		}
	}
	/// <summary>
	/// A right turn flips positiveDirection when leaving the X axis, and a left turn flips it when
	/// leaving the Z axis.
	/// </summary>
	void ChangeAxisToRight(float[] coords) {
		if (moveAxis == "X") {
			positiveDirection = !positiveDirection;
			ChangeAxisToZ(coords[0]);
		}
		else {
			ChangeAxisToX(coords[1]);
		}
	}
	void ChangeAxisToLeft0(float[] coords) {
		if (distanceBk < 0.5f) {
			fw = !fw;
		}
		if (fw) {
			ChangeAxisToLeft(coords);
		}
		else {
			ChangeAxisToRight(coords);
		}
	}
	void ChangeAxisToLeft(float[] coords) {
		if (moveAxis == "X") {
			ChangeAxisToZ(coords[0]);
		}
		else {
			positiveDirection = !positiveDirection;
			ChangeAxisToX(coords[1]);
		}
	}

	/// <summary>
	/// Pins X to xPos and moves the character 0.5 along Z in its new facing so it clears the
	/// junction; an active knockback is cancelled and turned into a facing flip.
	/// </summary>
	void ChangeAxisToZ(float xPos) {
		moveAxis = "Z";
		deltaAngle = 0;
		deltaX = xPos;
		rigidbody.position = new Vector3 (deltaX, rigidbody.position.y, rigidbody.position.z + 0.5f * BoolToDirection(fw) * BoolToDirection(positiveDirection));
		preparedToChangeCameraRotation = true;

		if (pushBackwards) {
			flip_fw = true;
			thrustTime = 0;
		}
	}
	void ChangeAxisToX(float zPos) {
		moveAxis = "X";
		deltaAngle = 90;
		deltaZ = zPos;
		rigidbody.position = new Vector3 (rigidbody.position.x + 0.5f * BoolToDirection(fw) * BoolToDirection(positiveDirection), rigidbody.position.y, deltaZ);
		preparedToChangeCameraRotation = true;

		if (pushBackwards) {
			flip_fw = true;
			thrustTime = 0;
		}
	}

	/// <summary>
	/// Called every step so physics drift off the path is removed.
	/// </summary>
	void CorrectPosInHAxis() {
		if (moveAxis == "X") {
			rigidbody.position = new Vector3 (rigidbody.position.x, rigidbody.position.y, deltaZ);
		} else {
			rigidbody.position = new Vector3 (deltaX, rigidbody.position.y, rigidbody.position.z);
		}
	}

	void StopNearWall() {
		
		// Chest-height ray, 0.85 above the pivot. Hits named AxisTrig, tagged transparent, box or
		// Enemy, or on layer 10 never stop the character or count as a wall.
		origin = transform.position + Vector3.up * 0.85f;
		if (moveAxis == "X") {
			if (Physics.Raycast(origin, Vector3.right * direction, out hit_fw, 10, finalMask)) {
				fwRayObjTag = hit_fw.collider.gameObject.tag;
				fwRayObjLayer = hit_fw.collider.gameObject.layer;
				if (hit_fw.distance < minDistFromWall - 0.05f
				    && hit_fw.collider.gameObject.name != "AxisTrig"
				    && hit_fw.collider.gameObject.tag != "transparent"
				    && hit_fw.collider.gameObject.tag != "box"
				    && hit_fw.collider.gameObject.layer != 10
				    && hit_fw.collider.gameObject.tag != "Enemy")
				{
					StopHorizontalMovement();
				}
				Debug.DrawLine (origin, hit_fw.point, Color.yellow);
				distanceFw = hit_fw.distance;
				hitAngle = GetHitAngle (hit_fw.normal);
				// A wall counts only if it is within 0.55 and its normal is mostly along the path,
				// above 0.55; a slope whose normal has 0.5 along the axis does not.
				if (hitAngle > 0.55f && distanceFw < minDistFromWall + 0.05f
				    && hit_fw.collider.gameObject.name != "AxisTrig"
				    && hit_fw.collider.gameObject.tag != "transparent"
				    && hit_fw.collider.gameObject.tag != "box"
				    && hit_fw.collider.gameObject.layer != 10
				    && hit_fw.collider.gameObject.tag != "Enemy") 
				{
					rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 0);
					isNearWall = true;
				}
				else {
					isNearWall = false;
				}
			}
			else {
				fwRayObjTag = "";
				fwRayObjLayer = -1;
				distanceFw = 1;
				isNearWall = false;
			}
		}
		else {
			if (Physics.Raycast(origin, Vector3.forward * direction, out hit_fw, 10, finalMask)) {
				fwRayObjTag = hit_fw.collider.gameObject.tag;
				fwRayObjLayer = hit_fw.collider.gameObject.layer;
				if (hit_fw.distance < minDistFromWall - 0.05f
				    && hit_fw.collider.gameObject.name != "AxisTrig"
				    && hit_fw.collider.gameObject.tag != "transparent"
				    && hit_fw.collider.gameObject.tag != "box"
				    && hit_fw.collider.gameObject.layer != 10
				    && hit_fw.collider.gameObject.tag != "Enemy")
				{
					StopHorizontalMovement();
				}
				Debug.DrawLine (origin, hit_fw.point, Color.yellow);
				distanceFw = hit_fw.distance;
				hitAngle = GetHitAngle (hit_fw.normal);
				if (hitAngle > 0.55f && distanceFw < minDistFromWall + 0.05f
				    && hit_fw.collider.gameObject.name != "AxisTrig"
				    && hit_fw.collider.gameObject.tag != "transparent"
				    && hit_fw.collider.gameObject.tag != "box"
				    && hit_fw.collider.gameObject.layer != 10
				    && hit_fw.collider.gameObject.tag != "Enemy")    
				{
					rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 0);
					isNearWall = true;
				}
				else {
					isNearWall = false;
				}
			}
			else {
				fwRayObjTag = "";
				fwRayObjLayer = -1;
				distanceFw = 1;
				isNearWall = false;
			}
		}
		// A box within 0.45 ahead slows the character; on layer 16 the slowdown is halved, for
		// example 5 × 0.375 × 2 = 3.75.
		isNearBox = (fwRayObjTag == "box" && distanceFw < 0.45f);
		speed = (isNearBox) ? defaultSpeed * SPEED_NEAR_BOX : ((isInWater) ? defaultSpeed * SPEED_IN_WATER : defaultSpeed);
		if (isNearBox && fwRayObjLayer == 16) {
			speed *= 2;
		}
	}

	/// <summary>
	/// Mirror of the forward ray at hip height, pointing behind; only distanceBk and the back-ray
	/// fields are used from it.
	/// </summary>
	void CheckBackDistance() {
				
		origin = transform.position + Vector3.up * 0.5f;
		if (moveAxis == "X") {
			if (Physics.Raycast(origin, -Vector3.right * direction, out hit_fw, 10, finalMask)) {
				backRayObjTag = hit_fw.collider.gameObject.tag;
				backRayObjLayer = hit_fw.collider.gameObject.layer;
				Debug.DrawLine (origin, hit_fw.point, Color.magenta);
				distanceBk = hit_fw.distance;
			}
			else {
				backRayObjTag = "";
				backRayObjLayer = -1;
				distanceBk = 1;
			}
		}
		else {
			if (Physics.Raycast(origin, -Vector3.forward * direction, out hit_fw, 10, finalMask)) {
				backRayObjTag = hit_fw.collider.gameObject.tag;
				backRayObjLayer = hit_fw.collider.gameObject.layer;
				Debug.DrawLine (origin, hit_fw.point, Color.magenta);
				distanceBk = hit_fw.distance;
			}
			else {
				backRayObjTag = "";
				backRayObjLayer = -1;
				distanceBk = 1;
			}
		}
	}

	/// <summary>
	/// Looks down from a point 0.7 collider radii ahead, about 0.22 when grounded. A drop over 1.5
	/// while grounded marks an edge; a miss leaves the previous values unchanged.
	/// </summary>
	void CheckFrontEdge() {
		
		if (moveAxis == "X") {
			origin = transform.position + Vector3.right * direction * col.radius * 0.7f + Vector3.up * 0.5f;
			if (Physics.Raycast (origin, -Vector3.up, out hit, 10, finalMask)) {
				if (hit.distance > 1.5f && isOnGround) {
					isNearEdge = true;
				} else {
					isNearEdge = false;
				}
				if (hit.distance <= 1.5f && isAfterEdgeAnimation) {
					isAfterEdgeAnimation = false;
				}
				Debug.DrawLine (origin, hit.point, Color.blue);
				
				distanceFromGroundFw = hit.distance;
			}
		}
		else {
			origin = transform.position + Vector3.forward * direction * col.radius * 0.7f + Vector3.up * 0.5f;
			if (Physics.Raycast (origin, -Vector3.up, out hit, 10, finalMask)) {
				if (hit.distance > 1.5f && isOnGround) {
					isNearEdge = true;
				} else {
					isNearEdge = false;
				}
				if (hit.distance <= 1.5f && isAfterEdgeAnimation) {
					isAfterEdgeAnimation = false;
				}
				Debug.DrawLine (origin, hit.point, Color.blue);
				
				distanceFromGroundFw = hit.distance;
			}
		}
	}
	
	/// <summary>
	/// Three position corrections per step: back off 0.01 when closer than 0.5 and not clinging,
	/// creep 0.02 toward a clung wall, and always back off 0.01 when closer than 0.22.
	/// </summary>
	void PushFromWall() {
		if (!pushToMinDist && !isFullOnWall && fwRayObjLayer != 10 && distanceFw < minDistFromWall) {
			if (moveAxis == "X") {
				rigidbody.position = new Vector3(rigidbody.position.x - 0.01f * direction, rigidbody.position.y, deltaZ);
			}
			else {
				rigidbody.position = new Vector3(deltaX, rigidbody.position.y, rigidbody.position.z - 0.01f * direction);
			}
		}
		if (pushToMinDist && (distanceFw > minDistOnWall + 0.02f)) {
			if (moveAxis == "X") {
				rigidbody.position = new Vector3 (rigidbody.position.x + 0.02f * direction, rigidbody.position.y, deltaZ);
			}
			else {
				rigidbody.position = new Vector3 (deltaX, rigidbody.position.y, rigidbody.position.z + 0.02f * direction);
			}
		}
		//финальный хак, если по какой-то причине игрок застрял близко к стене
		if (distanceFw < minDistOnWall + 0.01f) {
			if (moveAxis == "X") {
				rigidbody.position = new Vector3(rigidbody.position.x - 0.01f * direction, rigidbody.position.y, deltaZ);
			}
			else {
				rigidbody.position = new Vector3(deltaX, rigidbody.position.y, rigidbody.position.z - 0.01f * direction);
			}
		}
	}
	/// <summary>
	/// Velocity is 2 × thrustTime × speed and falls linearly; a hit with thrustTime 1 and speed 5
	/// starts at 10. pushBackwards reverses the sign.
	/// </summary>
	void ForceInJump() {
		if (thrustTime > 0) {
			if (moveAxis == "X") {
				rigidbody.velocity = new Vector3 (2.0f * thrustTime * speed * direction * BoolToDirection(!pushBackwards), rigidbody.velocity.y, 0);
			}
			else {
				rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 2.0f * thrustTime * speed * direction * BoolToDirection(!pushBackwards));
			}
			thrustTime -= Time.fixedDeltaTime;
		}
		else {
			pushBackwards = false;
			isHit = false;
		}
	}

	/// <summary>
	/// Only when the feet are more than 0.5 above ground and falling beside a wall. secondJump is
	/// armed when the slide starts, from wallSlide None, and cleared once the slide ends.
	/// </summary>
	void checkWallSlide() {
		if (distanceFromGround > 1) {
			if (rigidbody.velocity.y < 0 && isNearWall) {
				if (wallSlide == wallEnum.None) {
					secondJump = true;
				}
				wallSlide = (fw) ? wallEnum.Right : wallEnum.Left;
			}
			else {
				secondJump = false;
				wallSlide = wallEnum.None;
			}
		} 
		else {
			secondJump = false;
			wallSlide = wallEnum.None;
		}

	}

	/// <summary>
	/// Can be called with no hangObj; the rope fields are reset only when one exists. Hit calls it
	/// unconditionally.
	/// </summary>
	public void ReleaseHangObj() {
		this.transform.parent = null;
		rigidbody.useGravity = true;
		isHanging = false;
		if (hangObj) {
			hangObj.transform.GetComponent<Rope>().player = null;
			hangObj.transform.GetComponent<Rope>().timeToGrab = 1f;
			hangObj.transform.GetComponent<Rope>().inPosition = false;
			hangObj.transform.GetComponent<Rope>().userInput = false;
			hangObj.transform.GetComponent<Rope>().activated = false;
			hangObj.transform.GetComponent<Rope>().movingDirection = 0;
			hangObj = null;
		}
		edgeFacing = edgeEnum.None;
	}

	/// <summary>
	/// Not an angle in degrees: the absolute normal component along moveAxis, between 0 and 1 for a
	/// unit normal.
	/// </summary>
	float GetHitAngle(Vector3 normal) {
		float value = 0;
		if (moveAxis == "X") {
			value = Mathf.Abs (normal.x);
		}
		else {
			value = Mathf.Abs (normal.z);
		}
		return value;
	}

	int BoolToDirection(bool param) {
		return (param) ? 1 : -1;
	}
	string BoolToString(bool param) {
		return (param) ? "true" : "false";
	}
	/// <summary>
	/// Formats a vector as C# source text for GetPlayerData.
	/// </summary>
	string Vec3ToString(Vector3 param) {
		return "new Vector3 (" + param.x + "f, " + param.y + "f, " + param.z + "f)";
	}

	//в основном для стен, в которые игрок на полной скорости врезается.
	void StopHorizontalMovement() {
		rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 0);
	}

	/// <summary>
	/// Blocks input for sec seconds; Update re-enables it when the timer runs out, unless the
	/// character is dizzy.
	/// </summary>
	public void DisableControls(float sec) {
		disabledControls = true;
		timeToEnableControls = sec;
	}

	/// <summary>
	/// Sets facing to back; velocity changes only during thrust, when it becomes h × speed along
	/// direction.
	/// </summary>
	public void moveLeft() {
		fw = false;
		if (thrustTime > 0) {
			if (moveAxis == "X") {
				rigidbody.velocity = new Vector3 (h * speed * direction, rigidbody.velocity.y, 0);
			}
			else {
				rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, h * speed * direction);
			}
		}
	}

	void setAnimatorValues() {
		animator.SetBool("OnRope", isHanging && hangObj && !isOnEdge);
		if (hangObj && !isOnEdge) {
			float currentAngle = hangObj.transform.GetComponent<Rope>().currentAngle;
			// RopePosition is the swing normalized by the limit on that side and signed by facing;
			// with maxAngle 30 and currentAngle 15 while facing forward it is 0.5.
			float angle = (currentAngle > 0) ? hangObj.transform.GetComponent<Rope>().maxAngle : -hangObj.transform.GetComponent<Rope>().minAngle;
			animator.SetFloat("RopePosition", (currentAngle / angle * BoolToDirection(fw)));
		}
		else {
			animator.SetFloat("RopePosition", 0);
		}
		animator.SetBool("InTunnel", isInTunnel);
	}

	public void SetEdgeFacing(bool param) {
		edgeFacing = (param) ? edgeEnum.Right : edgeEnum.Left;
	}

	void SetDirection() {
		direction = BoolToDirection(fw) * BoolToDirection(positiveDirection);
	}

	/// <summary>
	/// Rays ignore layers 2 and 14 and the layer named "enemy".
	/// </summary>
	void SetFinalMask() {
		int wallMask = 1 << 2;
		int mouseMask = 1 << 14;
		int enemyMask = 1 << LayerMask.NameToLayer("enemy");
		finalMask = ~(wallMask | mouseMask | enemyMask);
	}

	/// <summary>
	/// Compares positions along moveAxis and inverts the result when positiveDirection is false, so
	/// "left" means earlier along the path.
	/// </summary>
	bool IsLeftFromTarget(GameObject target) {
		bool value;
		if (moveAxis == "X") {
			value = transform.position.x < target.transform.position.x;
		} else {
			value = transform.position.z < target.transform.position.z;
		}
		return (positiveDirection) ? value : !value;
	}

	/// <summary>
	/// Slot 0 is written once from the starting state and then kept.
	/// </summary>
	void savePlayerData() {
		int index = 0;
		if (Registry.playerData[index].Count == 0) {
			Registry.playerData[index].Clear();
			Registry.playerData[index].Add("position", transform.position);
			Registry.playerData[index].Add("rotation", transform.eulerAngles);
			Registry.playerData[index].Add("fw", fw);
			Registry.playerData[index].Add("positiveDirection", positiveDirection);
			Registry.playerData[index].Add("deltaX", deltaX);
			Registry.playerData[index].Add("deltaZ", deltaZ);
			Registry.playerData[index].Add("yRot", yRot);
			Registry.playerData[index].Add("deltaAngle", deltaAngle);
			Registry.playerData[index].Add("moveAxis", moveAxis);
		}
	}

	/// <summary>
	/// Always restores slot 0, whatever Registry.activeSavePos says, after dropping any rope or
	/// edge.
	/// </summary>
	public void resetPlayerData() {
		int index = 0;
		if (hangObj) {
			ReleaseHangObj();	
		}
		this.transform.position = (Vector3)Registry.playerData[index]["position"];
		this.transform.eulerAngles = (Vector3)Registry.playerData[index]["rotation"];
		fw = (bool)Registry.playerData[index]["fw"];
		positiveDirection = (bool)Registry.playerData[index]["positiveDirection"];
		deltaX = (float)Registry.playerData[index]["deltaX"];
		deltaZ = (float)Registry.playerData[index]["deltaZ"];
		yRot = (float)Registry.playerData[index]["yRot"];
		deltaAngle = (float)Registry.playerData[index]["deltaAngle"];
		moveAxis = (string)Registry.playerData[index]["moveAxis"];
		preparedToChangeCameraRotation = true;
	}

	/// <summary>
	/// Indexes past the slot count are rejected with a warning; otherwise the slot becomes the
	/// active one and is restored like resetPlayerData.
	/// </summary>
	public void SetPlayerData(int index) {
		if (index < Registry.playerData.Count) {
			Registry.activeSavePos = index;
			if (hangObj) {
				ReleaseHangObj();	
			}
			this.transform.position = (Vector3)Registry.playerData[index]["position"];
			this.transform.eulerAngles = (Vector3)Registry.playerData[index]["rotation"];
			fw = (bool)Registry.playerData[index]["fw"];
			positiveDirection = (bool)Registry.playerData[index]["positiveDirection"];
			deltaX = (float)Registry.playerData[index]["deltaX"];
			deltaZ = (float)Registry.playerData[index]["deltaZ"];
			yRot = (float)Registry.playerData[index]["yRot"];
			deltaAngle = (float)Registry.playerData[index]["deltaAngle"];
			moveAxis = (string)Registry.playerData[index]["moveAxis"];
			preparedToChangeCameraRotation = true;
		}
		else {
			Debug.LogWarning("No save data for \"" + index + "\" key.");
		}
	}

	/// <summary>
	/// Logs the current state as C# statements in the same keys and order that savePlayerData uses.
	/// </summary>
	public void GetPlayerData() {
		Debug.Log ("playerData[index].Clear ();\n" +
		           "\t\tplayerData[index].Add (\"position\", " + Vec3ToString (transform.position) + ");\n" +
		           "\t\tplayerData[index].Add (\"rotation\", " + Vec3ToString (transform.eulerAngles) + ");\n" +
		           "\t\tplayerData[index].Add (\"fw\", " + BoolToString (fw) + ");\n" +
		           "\t\tplayerData[index].Add (\"positiveDirection\", " + BoolToString (positiveDirection) + ");\n" +
		           "\t\tplayerData[index].Add (\"deltaX\", " + deltaX + "f);\n" +
		           "\t\tplayerData[index].Add (\"deltaZ\", " + deltaZ + "f);\n" +
		           "\t\tplayerData[index].Add (\"yRot\", " + yRot + "f);\n" +
		           "\t\tplayerData[index].Add (\"deltaAngle\", " + deltaAngle + "f);\n" +
		           "\t\tplayerData[index].Add (\"moveAxis\", \"" + moveAxis + "\");\n\n");
	}

	/// <summary>
	/// Called from Start and at the end of each physics step.
	/// </summary>
	void updateRegistry() {
		Registry.playerMovementAxis = moveAxis;
		Registry.playerDirection = direction;
	}

	/// <summary>
	/// Turns only renderers on or off, children included; physics and colliders keep running.
	/// </summary>
	public void show(bool param) {
		Component[] _renderers = this.GetComponentsInChildren<Renderer>();
		foreach (Renderer _renderer in _renderers) {
			_renderer.enabled = param;
		}
	}

	public void PlayCoinAudio() {
		if (coinAudio) {
			AudioSource.PlayClipAtPoint (coinAudio, transform.position, Registry.COLLECT_COIN_AUDIO_VOLUME);
		}
	}

	public void PlayCardAudio() {
		if (cardAudio) {
			AudioSource.PlayClipAtPoint (cardAudio, transform.position);
		}
	}

	public void PlayKeyAudio() {
		if (keyAudio) {
			AudioSource.PlayClipAtPoint (keyAudio, transform.position);
		}
	}

	public void PlayOuchAudio() {
		if (ouchAudio) {
			AudioSource.PlayClipAtPoint (ouchAudio, transform.position);
		}		
	}

	public void PlayBreakAudio() {
		if (breakAudio) {
			AudioSource.PlayClipAtPoint (breakAudio, transform.position);
		}		
	}

	public void PlayPickAudio() {
		if (pickAudio) {
			AudioSource.PlayClipAtPoint (pickAudio, transform.position);
		}		
	}

	public void PlayJumpAudio() {
		if (jumpAudio) {
			AudioSource.PlayClipAtPoint (jumpAudio, transform.position);
		}		
	}

	public void PlayGroundAudio() {
		if (groundAudio) {
			AudioSource.PlayClipAtPoint (groundAudio, transform.position);
		}
	}

	/// <summary>
	/// dependTarget is an inherited field read here and cleared at the end, even when a hit is
	/// ignored because one is in progress. Only a grounded hit gets the upward impulse, halved to
	/// 4.9 × JumpHeight for a Bee. Facing the attacker sets a backward knockback, and the 1 s
	/// thrust keeps isHit set until ForceInJump clears it.
	/// </summary>
	public void Hit()  // вызывается из Актор
	{
		if (!isHit) {
			ReleaseHangObj ();
			rigidbody.velocity = Vector3.zero;
			float jump_height = isOnGround ? 9.8f : 0;
			if (dependTarget.tag == "Bee") {
				jump_height /= 2; //уменьшаем высоту прыжка
			}
			bool isLeftFromTarget = IsLeftFromTarget(dependTarget);
			if ((isLeftFromTarget && fw) || (!isLeftFromTarget && !fw)) { 
				pushBackwards = true;
			}
			rigidbody.AddForce (Vector3.up * JumpHeight * jump_height);
			animator.SetBool ("IsHit", true);
			
			isHit = true;
			is_hit_current_frame = IS_HIT_FRAMES_COUNT;
			thrustTime = 1.0f;
			PlayOuchAudio ();
			Registry.dropCoin.GetComponent<Coin> ().Drop (isLeftFromTarget);
		}
		dependTarget = null;
	}

	/// <summary>
	/// No timer is set, so controls stay disabled until DizzyOff.
	/// </summary>
	public void DizzyOn() {
		isDizzy = true;
		animator.SetBool("IsDizzy", true);
		disabledControls = true;
	}

	public void DizzyOff() {
		isDizzy = false;
		animator.SetBool("IsDizzy", false);
		disabledControls = false;
	}
}

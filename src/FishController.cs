/*
 * Drives one fish's physics each fixed step in two modes. When free, it picks a random nearby
 * collider whose name contains PlaceOfInterest, then steers and lurches toward it, rights itself
 * and feeds the animator; OnTriggerStay or a timeout sends it back to searching. When Captured is
 * true, it pins the body to the mouse or a tracked finger inside a lifted copy of GameController's
 * fish boundary and plays splashes, sound and vibration. Each step it passes Captured to its child
 * FishNonanimatedLocalMovement, which rolls the model.
 */
using UnityEngine;
using System;
using System.Linq;

public class FishController : MonoBehaviour {

	// parameters publicly available to unity editor
    public bool Captured;
	public Rigidbody rigidBody;
	public bool VibratorEnable;
	public float DetectionRadius = 10;
	public float forceScale_y = 1.0f;
	public float forceScale_xz = 1.0f;
	/// <summary>
	/// lurchProbScale weights the chance by how far ahead the target lies, and baseLurchProbScale
	/// adds a flat chance each step.
	/// </summary>
	public float baseLurchProbScale = 1.0f;
	public float lurchProbScale = 1.0f;
	public float lurchForceScale = 1.0f;
	public float lurchImpulseTimeSeconds = 0.2f;
	public float lurchDelaySeconds = 0.2f;
	public float lurchPeriodTotalSeconds = 1.3f;
	public float torqueScale = 1.0f;
	/// <summary>
	/// rightingScale sets the torque that pulls the body's up axis back to world up, and
	/// pitchDampen scales only the pitch part of the steering torque.
	/// </summary>
	public float rightingScale = .1f;
	public float pitchDampen = .5f;
	public float AnimationAngularSpeedScale = 1.0f;
	public float AnimationSpeedScale = 1.0f;
	public float CaptureLiftHeightDelta = 15f;

	public float AudioFlappyFadeTimeSec = .5f;
	public float SplashVolume = 1f;

	/// <summary>
	/// Each destination times out after this many seconds, plus a random extra of up to
	/// DestinationTimeoutRandomSec.
	/// </summary>
	public float DestinationMinTimoutSec = 15;
	public float DestinationTimeoutRandomSec = 10;

	private Vector3 _destinationPosition;
	private Collider _destinationCollider;
	private Animator animator;
	private FishNonanimatedLocalMovement capturedRoll;
	private ParticleSystem[] splashSystems;
	private AudioSource audioFlappy;
	private float _audioFlappyStartFadeTime;
	private bool _audioIsFading;
	private ScrnOrientController _orientationController;

	// Helpers
	private int _destinationMaxFrameDelay = 3;
	private int _destinationWorkingDelay = 3;
	private bool _hasDestination;
	/// <summary>
	/// These are fixed-time marks measured from the start of the current lurch.
	/// </summary>
	private float _workingLurchTimeEnd;
	private float _workingLurchDelayEnd;
	private float _workingLurchPeriodEnd;
	private int _activeTouchFingerID;
	private bool _isActiveTouchFingerIDassigned;
	private float _timeOfPresentDestinationTimeout;

	// Use this for initialization
	void Start () {
		rigidBody = GetComponent<Rigidbody>();

		animator = gameObject.GetComponentInChildren<Animator>();

		capturedRoll = gameObject.GetComponentInChildren<FishNonanimatedLocalMovement>();
		splashSystems = gameObject.GetComponentsInChildren<ParticleSystem>();

		_orientationController = ScrnOrientController.Instance;

		audioFlappy = gameObject.GetComponent<AudioSource> ();
		audioFlappy.volume = SplashVolume;

		// A saved vibrator setting overrides the Inspector value; any positive int enables it.
		if (PlayerPrefs.HasKey (PlayerPrefKeys.PlayerPrefKey_Vibrator)) {
			VibratorEnable = PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_Vibrator) > 0;
		}
	}

	void FixedUpdate () {
		if (Captured == false)
		{
			animator.SetBool("Captured", false);
			capturedRoll.Captured = false;
			
			foreach (ParticleSystem ps in splashSystems) 
			{
				if (ps.isPlaying)
				{
					ps.Stop ();
				}
			}

			// Clearing the flag makes the next capture pick the closest touch again.
			_isActiveTouchFingerIDassigned = false; // no longer captured, set unassigned flag

			// fade out splash audio
			if (audioFlappy.isPlaying && !_audioIsFading) 
			{
				_audioIsFading = true;
				_audioFlappyStartFadeTime = Time.fixedTime;
			}
			if (_audioIsFading) 
			{
				// This is the fraction of the fade that has elapsed. With a 0.5 s fade, 0.25 s in
				// gives 0.5 and a volume halfway to zero; Lerp clamps the fraction at 1.
				float percentFaded = (Time.fixedTime - _audioFlappyStartFadeTime) / this.AudioFlappyFadeTimeSec;
				audioFlappy.volume = Mathf.Lerp (SplashVolume, 0, percentFaded);
				
				if (!audioFlappy.isPlaying) 
				{
					audioFlappy.Play ();
				}
				
				if (percentFaded >= 1.0f) 
				{
					_audioIsFading = false;
					audioFlappy.Stop ();
				}
			}

			
			if (!_hasDestination) 
			{
				// Without a target, a search runs only every fourth step: the counter goes 3, 2,
				// 1, 0, then the search runs and the counter resets to 3.
				_destinationPosition = transform.position; // rest in peace

				if (_destinationWorkingDelay <= 0)
				{
					_destinationWorkingDelay = _destinationMaxFrameDelay;
					ChooseNewDestination();
				}
				else
				{
					_destinationWorkingDelay--;
				}
			}
			else // has destination
			{
				// A destination not reached in time is dropped, and the next search waits out the
				// full step delay.
				if (Time.fixedTime > _timeOfPresentDestinationTimeout)
				{
					ForceChooseNewDestination();
				}

				// Custom attracting steering vector
				Vector3 destinationRelativeLocation = _destinationPosition - transform.position;
				// This is the target direction in the fish's local frame, where forward is +z. Its
				// unit vector drives the torque and the vertical force, and the raw vector drives
				// the lurch chance.
				Vector3 localDestVec = transform.InverseTransformDirection(destinationRelativeLocation);
				Vector3 localDestUnitVec = localDestVec.normalized;

				// Now set forces
				Vector3 torqueVec = Vector3.Cross(Vector3.forward, localDestUnitVec);
				// Forward crossed with the target direction gives a turning torque whose size is
				// the sine of the angle off forward; only its pitch part is damped.
				torqueVec.x = torqueVec.x * pitchDampen;
				// Past 90 degrees the sine shrinks again, so the torque is normalized to turn at
				// full strength toward a target behind.
				if (Mathf.Abs(Vector3.Angle(Vector3.forward, localDestUnitVec)) > 90f)
				{
					torqueVec = torqueVec.normalized;
				}

				// Apply Torque to turn Fish
				rigidBody.AddRelativeTorque(torqueVec * torqueScale * Time.fixedDeltaTime);

				// Apply Force to move
				rigidBody.AddRelativeForce(new Vector3(0.0f, localDestUnitVec.y * forceScale_y * Time.fixedDeltaTime, 0.0f));

				// Make sure velocity is in the same direction as body
				// The horizontal speed is kept but turned to the body's facing, so the fish cannot
				// drift sideways; vertical velocity is left as it is.
				Vector2 xzVelocity = new Vector2(rigidBody.velocity.x, rigidBody.velocity.z);

				Vector3 worldForward = transform.TransformDirection(Vector3.forward);
				Vector2 xzUnitWorldForward = new Vector2(worldForward.x, worldForward.z).normalized;

				Vector2 newVelocity = xzUnitWorldForward * xzVelocity.magnitude;
				Vector3 velocity3 = new Vector3(newVelocity.x, rigidBody.velocity.y, newVelocity.y);

				rigidBody.velocity = velocity3;

				// Lurching
				// Order of operations:
				// 0: Check if lurching
				// 1: If lurching, do lurch, time out at stop
				// 2: elseif do dice roll for lurch
				if (_workingLurchPeriodEnd > Time.fixedTime)
				{
					// Thrust runs from the delay end until the impulse end plus the delay: with
					// the defaults, from 0.2 to 0.4 s after the start. No new roll happens until
					// 1.3 s have passed.
					if (_workingLurchTimeEnd + lurchDelaySeconds > Time.fixedTime)
					{
						if (_workingLurchDelayEnd < Time.fixedTime)
						{
							rigidBody.AddRelativeForce(Vector3.forward*lurchForceScale);
						}
					}
				}
				else
				{
					// This is the chance per step, in percent. It is the target's forward distance
					// times lurchProbScale, floored at zero, plus a flat base. With both scales at
					// 1 and a 0.02 s step, a target 10 units ahead gives 0.2 + 0.02 = 0.22
					// percent.
					float lurchProb = Vector3.Dot (localDestVec, Vector3.forward) 
						* lurchProbScale * Time.fixedDeltaTime;
					if (lurchProb < 0)
					{
						lurchProb = 0;
					}
					lurchProb += baseLurchProbScale * Time.fixedDeltaTime;

					float probPercent = UnityEngine.Random.Range(0f, 100f);

					if (probPercent < lurchProb)
					{
						_workingLurchTimeEnd = Time.fixedTime + lurchImpulseTimeSeconds;
						_workingLurchDelayEnd = Time.fixedTime + lurchDelaySeconds;
						_workingLurchPeriodEnd = Time.fixedTime + lurchPeriodTotalSeconds;

						animator.SetTrigger("TrigLurch");
					}
				}

				// Set Animation
				float angSpeed = Vector3.Dot(rigidBody.angularVelocity, Vector3.up);
				animator.SetFloat("FishAspeed", angSpeed * AnimationAngularSpeedScale);
				animator.SetFloat("FishSpeed",
				                  rigidBody.velocity.magnitude * AnimationSpeedScale);
			}

			// Adjust pitch
			Vector3 unitUpVectorRelToBody = transform.InverseTransformDirection(Vector3.up);
			// World up, expressed in body coordinates and crossed with local up, gives a torque
			// that tips the body back upright. It runs whether or not there is a target.
			rigidBody.AddRelativeTorque(Vector3.Cross(Vector3.up, unitUpVectorRelToBody) * rightingScale);
		}
		else // Captured == true
		{
			animator.SetBool("Captured", true);
			capturedRoll.Captured = true;

			// Change fish position to finger position via raycast
			Boundary b = calculateCapturedFishBoundary();
			if (!GameController.Instance.MultiTouch)
			{
				Vector3 mousePos = _orientationController.TransformScreenPosFromTrueToRelative(Input.mousePosition);
				// The screen fraction maps linearly across the boundary: x comes from the mouse x
				// and z from the mouse y, at the boundary's middle height. A mouse at half width
				// lands on the x midpoint.
				Vector3 desiredPos = new Vector3((mousePos.x / _orientationController.myScreen.width) * (b.xMax-b.xMin) + b.xMin,
				                                 (b.yMax + b.yMin)/2f,
				                                 (mousePos.y / _orientationController.myScreen.height) * (b.zMax-b.zMin) + b.zMin);
				rigidBody.position = desiredPos;
			}
			else // multitouch mode
			{
				// The closest touch is picked only once per capture, then tracked by finger ID; with no
				// touch left the tracking branch below releases the fish.
				if (!_isActiveTouchFingerIDassigned && Input.touchCount > 0) // not assigned, set closest one
				{
					// load up touch list to be indexable
					int numTouches = Input.touchCount;
					// Every touch is mapped the same way as the mouse, so distances compare in
					// world units.
					Vector3[] transformedTouchPositions = new Vector3[numTouches];
					for (int i = 0; i < numTouches; i++)
					{
						Vector3 mousePos = _orientationController.TransformScreenPosFromTrueToRelative(Input.touches[i].position);
						transformedTouchPositions[i] = new Vector3((mousePos.x / _orientationController.myScreen.width)
						                                           * (b.xMax - b.xMin) + b.xMin,
						                                 (b.yMax + b.yMin)/2f,
						                                 (mousePos.y / _orientationController.myScreen.height)
						                                           * (b.zMax-b.zMin) + b.zMin);
					}

					// search for closest touch position
					int minPosIndex = 0;
					// Squared horizontal distance; no square root is needed for the comparison.
					float minDist = (transformedTouchPositions[0].x - rigidBody.position.x)
						* (transformedTouchPositions[0].x - rigidBody.position.x)
							+ (transformedTouchPositions[0].z - rigidBody.position.z)
							* (transformedTouchPositions[0].z - rigidBody.position.z);
					for (int i = 1; i < numTouches; i++)
					{
						float dist = (transformedTouchPositions[i].x - rigidBody.position.x)
							* (transformedTouchPositions[i].x - rigidBody.position.x)
								+ (transformedTouchPositions[i].z - rigidBody.position.z)
								* (transformedTouchPositions[i].z - rigidBody.position.z);
						// Ties keep the earlier touch.
						if (dist < minDist)
						{
							minDist = dist;
							minPosIndex = i;
						}
					}

					// set to closest, set flags
					rigidBody.position = transformedTouchPositions[minPosIndex];
					_activeTouchFingerID = Input.touches[minPosIndex].fingerId;
					_isActiveTouchFingerIDassigned = true;
				}
				else // assigned, track it
				{
					// load up, search for finger ID by id not index due to movement, set last known position
					Vector2 unTransformedTouchPosition = Vector2.zero;
					bool foundAssignedFinger = false;
					for (int i = 0; i < Input.touchCount; i++)
					{
						if (Input.touches[i].fingerId == _activeTouchFingerID)
						{
							foundAssignedFinger = true;
							unTransformedTouchPosition = Input.touches[i].position;
						}
					}

					if (foundAssignedFinger) // assigned touch has not been lifted
					{
						Vector3 mousePos = _orientationController.TransformScreenPosFromTrueToRelative(unTransformedTouchPosition);
						Vector3 desiredPos = new Vector3((mousePos.x / _orientationController.myScreen.width) * (b.xMax-b.xMin) + b.xMin,
						                                 (b.yMax + b.yMin)/2f,
						                                 (mousePos.y / _orientationController.myScreen.height) * (b.zMax-b.zMin) + b.zMin);
						rigidBody.position = desiredPos;
					}
					else // assigned touch has been lifted
					{
						_isActiveTouchFingerIDassigned = false;
						Captured = false; // Release fish (transition movement taken care of in FishNonanimatedLocalMovement.cs)
					}
				}
			}

			// turn on splashes if necessary
			foreach (ParticleSystem ps in splashSystems) 
			{
				// Splashes start here and are stopped in the free branch, so they play only while
				// the fish is held.
				if (!ps.isPlaying)
				{
					ps.Play ();
				}
			}

			// audio splash control
			_audioIsFading = false;
			// The volume resets to SplashVolume only if the sound had stopped; a sound still
			// playing keeps its current volume.
			if (!audioFlappy.isPlaying) 
			{
				audioFlappy.volume = SplashVolume;
				audioFlappy.Play ();
			}

			// vibrator
			if (VibratorEnable) {
				// While the fish is held, this vibrates on every fixed step.
				Handheld.Vibrate ();
			}
		}
	}

	/// <summary>
	/// Touching the destination's trigger ends the trip, and the next free step starts the search
	/// countdown.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if (collider == _destinationCollider)
		{
			_hasDestination = false;
		}
	}

	public void ForceChooseNewDestination()
	{
		_hasDestination = false;
		_destinationWorkingDelay = _destinationMaxFrameDelay;
	}

	/// <summary>
	/// Redirects to the collider's transform position without changing _hasDestination or the
	/// timeout, so the fish steers there only if a destination is already active.
	/// </summary>
	public void ForceNewDestination(Collider collider)
	{
		_destinationCollider = collider;
		_destinationPosition = _destinationCollider.transform.position;
	}

	private void ChooseNewDestination()
	{
		// Two passes over the overlap results: the first counts the matching names, and the second
		// fills an array of exactly that size.
		Collider[] cols =  Physics.OverlapSphere(gameObject.transform.position, 
		                                                 DetectionRadius);

		int numPOIsfound = 0;
		for (int i = 0; i < cols.Length; i++)
		{
			if (cols[i].name.Contains("PlaceOfInterest"))
				numPOIsfound ++;
		}

		Collider[] POIcols = new Collider[numPOIsfound];
		int indexPOI = 0;
		for (int i = 0; i < cols.Length; i++)
		{
			if (cols[i].name.Contains("PlaceOfInterest"))
			{
				POIcols[indexPOI] = cols[i];
				indexPOI ++;
			}
		}

		if (POIcols.Length > 0)
		{
			// Random.value can be 1, which gives index == Length, so the index is stepped back.
			// For example, 3 candidates map [0,1) to 0, 1 and 2.
			int index = Mathf.FloorToInt ( POIcols.Length*UnityEngine.Random.value );
			if (index == POIcols.Length)
				index--;
			_destinationCollider = POIcols[ index ];
			// The target is the rigidbody's position, whereas ForceNewDestination uses the
			// transform's position.
			_destinationPosition = _destinationCollider.attachedRigidbody.position;

			_hasDestination = true;

			_timeOfPresentDestinationTimeout = Time.fixedTime + DestinationMinTimoutSec +
				UnityEngine.Random.Range(0f, DestinationTimeoutRandomSec);
		}
		else
		{
			_hasDestination = false;
		}
    }

	/// <summary>
	/// Raises the fish boundary by CaptureLiftHeightDelta and shrinks x and z around their
	/// midpoints. The scale is the camera's distance to the raised floor divided by its distance to
	/// the original floor.
	/// </summary>
	private Boundary calculateCapturedFishBoundary()
	{
		Boundary b = GameController.Instance.fishBoundary;
		float camHeight = CameraController.Instance.MainCameraHeight;

		// get midpoint
		float xMid = (b.xMax + b.xMin)/2f;
		float zMid = (b.zMax + b.zMin)/2f;

		// get new raycast surface's scale factor
		float raycastScaleFactor = (camHeight - (b.yMin+CaptureLiftHeightDelta))/(camHeight - b.yMin);

		// prop. sides
		float x = (b.xMax-b.xMin)*raycastScaleFactor*0.5f;
		float z = (b.zMax-b.zMin)*raycastScaleFactor*0.5f;

		// make new boundary
		Boundary captureBoundary = new Boundary();
		captureBoundary.xMin = xMid-x;
		captureBoundary.xMax = xMid+x;
		captureBoundary.yMin = b.yMin+CaptureLiftHeightDelta;
		captureBoundary.yMax = b.yMax+CaptureLiftHeightDelta;
		captureBoundary.zMin = zMid-z;
		captureBoundary.zMax = zMid+z;

		return captureBoundary;
	}
}

/*
 * Drives one ball from launch until it stops. Launch resets it and applies the throw impulse;
 * FixedUpdate adds sideways spin from BallManager until the ball hits the backboard. Collisions
 * play impact sounds and tell BallManager when to start or stop slow motion for the last ball.
 * Update nudges a stopped ball past z = -1.95 toward x = 0 and picks the rolling loop from the
 * ball's position and speed. LateUpdate spins the mesh to match the distance it travelled.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	public Vector3 inHoleSpeed;
	/// <summary>
	/// Scales the sideways force in FixedUpdate; the input it multiplies comes from
	/// BallManager.SetSpinFactor.
	/// </summary>
	public float spinFactor;
	
	private int ballIndex = -1;
	private Rigidbody myRigidbody;
	private Transform myTransform;
	private Collider myCollider;
	private Renderer myRenderer;
	/// <summary>
	/// Source 0 plays the rolling loop, whose volume and pitch Update controls; source 1 plays
	/// one-shot impacts so they never cut the loop off.
	/// </summary>
	private AudioSource[] myAudioSource;
	
	private bool canBeLaunched;
	private bool isActive;
	private bool hitBackboard;

	private Renderer myTrailRenderer;
	private ParticleEmitter myFireEmitter;
	private ParticleEmitter myBlueFireEmitter;
	private GameAudioAssets gameAudioAssets;
	private CameraLogic cameraLogic;
	private BallManager ballManager;
	private BonusManager bonusManager;
	/// <summary>
	/// Circumference from the collider's x extent, taken as the radius; LateUpdate uses it to turn
	/// distance moved into degrees of roll.
	/// </summary>
	private float circ;
	private Vector3 previousPosition;
	private bool fadeSfxLoop;
	
	void Awake ()
	{
		myRigidbody = rigidbody;
		myTransform = transform;
		myCollider = collider;
		myTrailRenderer = myTransform.Find ("TrailRenderer").renderer;
		myTrailRenderer.enabled = false;
		
		myFireEmitter = myTransform.Find ("Fire").particleEmitter;
		myFireEmitter.ClearParticles ();
		myBlueFireEmitter = myTransform.Find ("BlueFire").particleEmitter;
		myBlueFireEmitter.ClearParticles ();
		
		myRenderer = myTransform.Find ("ball_generic").renderer;
		
		myAudioSource = new AudioSource[2];
		for (int i=0; i<myAudioSource.Length; i++) {
			myAudioSource [i] = gameObject.AddComponent<AudioSource> ();
		}
		
		canBeLaunched = true;
		isActive = false;
		hitBackboard = false;
		
		gameAudioAssets = (GameAudioAssets)GameObject.Find ("GameAudioAssets").GetComponent (typeof(GameAudioAssets));
		cameraLogic = (CameraLogic)GameObject.Find ("Main Camera").GetComponent (typeof(CameraLogic));
		ballManager = (BallManager)GameObject.Find ("BallManager").GetComponent (typeof(BallManager));
		bonusManager = (BonusManager)GameObject.Find ("BonusManager").GetComponent (typeof(BonusManager));
		
		// For example, an x extent of 0.05 gives a circumference of about 0.314.
		circ = 2.0f * Mathf.PI * myCollider.bounds.extents.x;
		previousPosition = transform.position;
		
		fadeSfxLoop = false;
	}//Awake
	
	void Start ()
	{
		myRigidbody.useGravity = true;
		myCollider.isTrigger = false;
		// A small forward nudge before any Launch sets the real impulse.
		myRigidbody.AddForce (new Vector3(0, 0, 0.04f), ForceMode.Impulse);
	}//Start
	
	void Update ()
	{
		if (isActive) {
			// Beyond z = -1.95 a ball at exactly zero velocity gets a 0.1 impulse toward x = 0 so
			// it does not rest off centre; short of that line the slow motion and camera follow
			// are cleared every frame.
			if (myTransform.position.z < -1.95f) {
				if (myRigidbody.velocity == Vector3.zero) {
					if (myTransform.position.x < 0) {
						myRigidbody.AddForce (Vector3.right * 0.1f, ForceMode.Impulse);
					} else {
						myRigidbody.AddForce (Vector3.right * -0.1f, ForceMode.Impulse);
					}
				}
			} else {
				ballManager.StopSlowMotion ();
				cameraLogic.SetTarget (null);
			}
		}
		
		if (GameFlow.IsAudioEnabled()) {
			if (fadeSfxLoop) {
				// Fades the loop toward silence at a rate of 4 per second of frame time and stops
				// it once its volume falls below 0.1.
				myAudioSource [0].volume = MathS.Lerp (myAudioSource [0].volume, 0, Time.deltaTime*4f);
				if (myAudioSource [0].volume < 0.1f) {
					myAudioSource [0].Stop ();
					fadeSfxLoop = false;
				}
			}
			
			// Pitch follows speed up to 1: a speed of 0.4 gives 1.25 x 0.4 = 0.5, while any speed
			// of 0.8 or more gives 1.
			float vel = myRigidbody.velocity.magnitude*1.25f;
			if (vel < 1) {
				myAudioSource [0].pitch = vel;
			} else {
				myAudioSource [0].pitch = 1f;
			}
			
			// Past z = -2.05 the backboard loop is chosen only after a backboard hit, between
			// -2.05 and -0.06 the lane loop plays, and anywhere else, including x at or below
			// -0.25, the loop fades out.
			if (myTransform.position.x > -0.25f) {
				if (myTransform.position.z < -2.05f) {
					if (hitBackboard) {
						PlaySfxLoop (gameAudioAssets.rollBackboardClip);
					} else {
						StopSfxLoop ();
					}
				} else if (myTransform.position.z < -0.06f) {
					PlaySfxLoop (gameAudioAssets.rollClip);
				} else {
					StopSfxLoop ();
				}
			} else {
				StopSfxLoop ();
			}
		}//if(GameFlow.IsAudioEnabled
	}//Update
	
	void FixedUpdate ()
	{
		if (isActive && !hitBackboard) {
			// Stops once the backboard is hit, so spin bends only the approach.
			myRigidbody.AddForce (Vector3.right * ballManager.GetSpinFactor () * -spinFactor, ForceMode.Force);
		}
	}//FixedUpdate
	
	void LateUpdate ()
	{
		Vector3 dir;
		dir = myTransform.position - previousPosition;
		// The movement (dx, dz) becomes the axis (dz, 0, -dx), which is perpendicular to it in the
		// floor plane; its length divided by the circumference times 360 is the roll in degrees,
		// so moving 0.0314 along x with a circumference of 0.314 rotates the ball 36 degrees.
		dir = new Vector3 (dir.z, 0, -dir.x);
		myTransform.Rotate (dir / circ * 360f, Space.World);
		previousPosition = transform.position;
	}//LateUpdate
	
	public Transform GetTransform ()
	{
		return myTransform;
	}//GetTransform
	
	public void Launch (Vector3 ballForce, float startPositionX, Shadow myShadow, int index, bool showTrail)
	{
		hitBackboard = false;
		ballIndex = index;
		// The throw starts from a fixed height and z with the chosen x, and velocities are cleared
		// so the impulse alone sets the motion.
		myTransform.position = new Vector3 (startPositionX, 0.38f, 0); 

		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
		myRigidbody.useGravity = true;
		myCollider.isTrigger = false;
		//IMPORTANT! THIS IS WHERE THE BALL GETS LAUNCHED, IT'S KEY!
		myRigidbody.AddForce (ballForce, ForceMode.Impulse);
		
		myRenderer.enabled = true;
		myTrailRenderer.enabled = showTrail;
		
		// The burning-up effect takes priority over the on-fire effect; at most one emitter is
		// started.
		if (bonusManager.IsBurningUp ()) {
			myBlueFireEmitter.emit = true;
			PlaySfx (gameAudioAssets.fireLaunchClip, 1f);
		} else 
			if (bonusManager.IsOnFire ()) {
				myFireEmitter.emit = true;
				PlaySfx (gameAudioAssets.fireLaunchClip, 1f);
			}
		
		// Android gets no shadow follow.
		if (Application.platform != RuntimePlatform.Android) {
			myShadow.SetFollowObject (gameObject);
		}
		
		isActive = true;
		PlaySfx (gameAudioAssets.launchClip, 1f);
		// PlaySfxLoop starts the rolling loop only if nothing is already playing on source 0.
		PlaySfxLoop (gameAudioAssets.rollClip);
	}//Launch
	

	public void HideBall ()
	{
		hitBackboard = false;
		// Parks the ball far off the table as a trigger with no gravity, so it neither falls nor
		// collides; isActive is left unchanged.
		myTransform.position = new Vector3 (1000f, 0, 0);
		myRigidbody.useGravity = false;
		myCollider.isTrigger = true;
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
		myRenderer.enabled = false;
		myFireEmitter.emit = false;
		myBlueFireEmitter.emit = false;
	}//HideBall
	
	public bool CanBeLaunched ()
	{
		return canBeLaunched;
	}//canBeLaunched
	
	
	public void DisableLaunch ()
	{
		canBeLaunched = false;
	}//DisableLaunch
	

	public bool IsActive ()
	{
		return isActive;
	}//isActive
	

	/// <summary>
	/// Ends the ball's active phase, which stops the Update nudging and the spin force.
	/// </summary>
	public void DisableActive ()
	{
		isActive = false;
		hitBackboard = false;
	}//DisableActive
	
	void OnCollisionEnter (Collision collision)
	{
		string tag = collision.gameObject.tag;
		float sfxVolume = 1f;
		float mag = myRigidbody.velocity.magnitude;
		
		if (tag == "AlleyWall") {
			// Impact volume is speed times a per-surface factor, clamped to 0..1: speed 2 with
			// factor 0.3 gives 0.6, and speed 5 gives 1.
			sfxVolume = Mathf.Clamp (mag * gameAudioAssets.alleyBankVolumeFactor, 0f, 1f);
			PlaySfx (gameAudioAssets.alleyBankClip, sfxVolume);
			
		//Note this is important, this is hitting the rubber
		} else if (tag == "Rubber") {
			sfxVolume = Mathf.Clamp (mag * gameAudioAssets.hitRubberVolumeFactor, 0f, 1f);
			PlaySfx (gameAudioAssets.hitRubberClip, sfxVolume);
			
		} else if (tag == "Backboard") {
			sfxVolume = Mathf.Clamp (mag * gameAudioAssets.hitBackingVolumeFactor, 0f, 1f);
			PlaySfx (gameAudioAssets.hitBackingClip, sfxVolume);
			hitBackboard = true;
			// Only the ball marked as the last one by BallManager ends slow motion when it hits
			// the backboard.
			if (ballIndex == ballManager.GetLastBallIndex()) {
				ballManager.StopSlowMotion();
			}
			
		} else if (tag == "Ball") {
			if (isActive) {
				PlaySfx (gameAudioAssets.ballClackClip, 1f);
			}
		} else if (tag == "Guard") {
			if (!hitBackboard) {
				sfxVolume = Mathf.Clamp(mag * gameAudioAssets.hitGuardVolumeFactor, 0f, 1f);
				PlaySfx(gameAudioAssets.hitGuardClip, sfxVolume);
			}
		}
	}//OnCollisionEnter
	
	void OnCollisionExit (Collision collisionInfo)
	{
		// When the last ball stops touching an object tagged BallHop, slow motion starts and the
		// camera follows this ball.
		if (ballIndex == ballManager.GetLastBallIndex()) {
			string tag = collisionInfo.gameObject.tag;
			if (tag == "BallHop") { //back of table
				ballManager.StartSlowMotion();
				cameraLogic.SetTarget(myTransform);
			}
		}
	}//OnCollisionExit
	
	public void PlayEnterHoleSfx ()
	{
		PlaySfx (gameAudioAssets.holeClip, 1f);
	}//PlayEnterHoleSfx
	
	private void PlaySfx (AudioClip sfx, float vol)
	{
		if (GameFlow.IsAudioEnabled ()) {
			myAudioSource [1].PlayOneShot (sfx, vol);
		}
	}//PlaySfx
	
	private void PlaySfxLoop (AudioClip sfx)
	{
		// Because a playing loop is never replaced, switching clips waits until the fade in Update
		// has stopped the current one.
		if (GameFlow.IsAudioEnabled () && !myAudioSource [0].isPlaying) {
			myAudioSource [0].clip = sfx;
			myAudioSource [0].Play ();
			myAudioSource [0].volume = 1.0f;
			fadeSfxLoop = false;
		}
	}//PlaySfxLoop
	
	private void StopSfxLoop ()
	{
		// Starts the fade in Update rather than stopping the loop at once.
		if (myAudioSource [0].isPlaying) {
			fadeSfxLoop = true;
		}
	}//StopSfxLoop
}//class

/*
 * Drives a camera rig split across objects found by name: CameraRotation holds the device-specific
 * pose, Zoom is eased toward a close-up position or back and tilted by the cannon aim, and Shake
 * carries a shake tween offset. Awake picks the iPad or iPhone pose and field of view by
 * GameFlow's GUI x scale. SetGameCamera and SetFeCamera switch between the perspective game view
 * and an orthographic view. PauseCamera saves the Zoom pose and field of view for UnpauseCamera to
 * restore.
 */
using UnityEngine;

public class CameraLogic : MonoBehaviour
{
	public float 				rotationSpeed;
    public float 				maxRotationAngle;
    public float 				translationSpeed;
	public Vector3				zoomPosition;
	
	// iPhone vars
	public Vector3				iPhoneTransform;
	public Vector3				iPhoneRotation;
	public float				iPhoneFov;
	
	// iPad vars
	public Vector3				iPadTransform;
	public Vector3				iPadRotation;
	public float				iPadFov;
	
	private GameObject			myGameObject;
	private Transform			myTransform;
	private Camera				myCamera;
	private Vector3				myOriginalPosition;
	private Quaternion			targetRotation;
	private Vector3				myOriginalRotation;
	
	private Vector3				pausedRotation;
	private Vector3				pausedTransform;
	private float				pausedFov;

	private iTweenEvent			shake;
	
	private Transform			target;
	
	private Vector3				fePosition;
	private Quaternion			feRotation;
	
	private Transform			zoomTransform;
	private Vector3				zoomOriginalPosition;
	
	private Transform			shakeTransform;
	
	private void Awake()
	{
		this.myGameObject					= this.gameObject;
		// myTransform is the CameraRotation object, not this component's own transform; a GUI x
		// scale above 1 selects the iPad values.
		this.myTransform					= GameObject.Find("CameraRotation").transform;
		if(GameFlow.GetGuiXScale() > 1f) {
			this.myTransform.localPosition	= this.iPadTransform;
			this.myTransform.localEulerAngles = this.iPadRotation;
			this.camera.fieldOfView			= this.iPadFov;
		}
		else {
			this.myTransform.localPosition	= this.iPhoneTransform;
			this.myTransform.localEulerAngles = this.iPhoneRotation;
			this.camera.fieldOfView			= this.iPhoneFov;
		}
		// Position is stored in world space and rotation as local Euler angles; SetGameCamera
		// restores them the same way.
		this.myOriginalPosition				= this.myTransform.position;
		this.myOriginalRotation				= this.myTransform.localEulerAngles;
		this.targetRotation					= Quaternion.identity;
		this.zoomTransform					= GameObject.Find("Zoom").transform;
		this.zoomOriginalPosition			= this.zoomTransform.position;
		this.myCamera						= this.camera;
		
		GameObject shakeObj					= GameObject.Find("Shake");
		this.shake = iTweenEvent.GetEvent(shakeObj, "Shake");
		this.shakeTransform					= shakeObj.transform;
		
		// The front-end pose is the origin with no rotation; nothing in this class changes it
		// after Awake.
		this.fePosition						= Vector3.zero;
		this.feRotation						= Quaternion.identity;
		
		this.target							= null;
	}
	
	/***************************************************************
	 * Update the translation of the zoomed in object, and the
	 * rotation of the camera
	 ***************************************************************/
	private void Update()
	{
		// Runs only in the GAME state. The SmoothDamp velocity is a fresh zero each frame, so none
		// carries over between frames; the smoothing time is 0.04 s toward zoomPosition while a
		// target is set and 0.2 s back to the start position otherwise.
		if(GameStateManager.GetGameState() == GAME_STATE.GAME) {
			Vector3 refObject = Vector3.zero;
			if(this.target == null) {
				this.zoomTransform.position  = Vector3.SmoothDamp(this.zoomTransform.position, this.zoomOriginalPosition, ref refObject, 0.2f);
			} else {
				this.zoomTransform.position  = Vector3.SmoothDamp(this.zoomTransform.position, this.zoomPosition, ref refObject, 0.04f);
			}
			// Dividing by Time.timeScale keeps the tilt speed the same under slowed time; the
			// check skips the step when time is stopped, where the division would be by zero.
			if(Time.timeScale > 0) {
				this.zoomTransform.rotation  = Quaternion.Lerp(this.zoomTransform.rotation, this.targetRotation, this.translationSpeed * Time.smoothDeltaTime / Time.timeScale);
			}
		}
	}
	
	/// <summary>
	/// A non-null target makes Update zoom in toward zoomPosition and null sends the zoom back;
	/// only whether it is null is used, not the target's position.
	/// </summary>
	public void SetTarget(Transform targetTransform)
	{
		this.target = targetTransform;
	}
	
	/***************************************************************
	 * Rotate the camera based on the cannon aim
	 ***************************************************************/
	public void RotateCamera(float direction)
	{
		// restrict camera rotation
		float rotationAngle	= Mathf.Clamp(direction * 0.2f,
											-0.25f,
											0.25f);
		// The aim is scaled by 0.2 and clamped to ±0.25, and values within ±0.02 snap to 0 as a
		// dead zone. Example: direction 0.5 gives 0.1, direction 2 gives 0.25, and direction 0.05
		// gives 0.01, which then becomes 0.
		if(rotationAngle < 0.02f && rotationAngle > -0.02f) {
			rotationAngle = 0f;
		}
		
		// The angle goes straight into the z component of a quaternion with w 1, not in degrees;
		// Update eases the Zoom rotation toward it.
		this.targetRotation	= new Quaternion(0f, 0f, rotationAngle, 1f);
	}
	
	/***************************************************************
	 * Setup the Camera for the game
	 ***************************************************************/
	public void SetGameCamera()
	{
		// Puts Zoom back at its saved start position with no rotation, clears the Shake offset,
		// and restores the CameraRotation pose and the field of view chosen in Awake for the
		// device.
		this.zoomTransform.position = Vector3.zero;
		this.zoomTransform.rotation = Quaternion.identity;
		this.myCamera.orthographic = false;
		this.zoomTransform.position = this.zoomOriginalPosition;
		
		this.shakeTransform.localPosition = Vector3.zero;
		this.myTransform.position = this.myOriginalPosition;
		this.myTransform.localEulerAngles = this.myOriginalRotation;
		
		if(GameFlow.GetGuiXScale() > 1f) {
			this.camera.fieldOfView			= this.iPadFov;
		}
		else {
			this.camera.fieldOfView			= this.iPhoneFov;
		}
	}
	
	/***************************************************************
	 * Setup the Camera for the fe
	 ***************************************************************/
	public void SetFeCamera()
	{
		// Moves Zoom to the front-end pose, puts CameraRotation at the world origin with no
		// rotation and switches to orthographic projection; SetGameCamera undoes all three.
		this.zoomTransform.position = this.fePosition;
		this.zoomTransform.rotation = this.feRotation;
		this.myTransform.position	= Vector3.zero;
		this.myTransform.rotation	= Quaternion.identity;
		this.myCamera.orthographic = true;
	}
	
	/***************************************************************
	 * Setup the Camera for the fe
	 ***************************************************************/
	public void ResetCamera()
	{
		// Enable camera
		this.myGameObject.SetActiveRecursively(true);
		
		// Make sure all scene overlays are taken care of along the way
		GameObject parent		= GameObject.Find ("PauseMenu");
		// Each overlay is looked up by name and destroyed only if present, so a missing overlay is
		// simply passed over.
		if (parent != null) {
			Destroy (parent);
			parent = null;
		}
		GameObject gameOverMenu = GameObject.Find("GameOverMenu");
		if(gameOverMenu != null) {
			Destroy(gameOverMenu);
			gameOverMenu			= null;
		}
		GameObject xpMenu		= GameObject.Find ("XpMenu");
		if(xpMenu != null) {
			Destroy(xpMenu);
			xpMenu				= null;
		}
		GameObject rewardMenu	= GameObject.Find ("RewardMenu");
		if(rewardMenu != null) {
			Destroy(rewardMenu);
			rewardMenu			= null;
		}
	}
	
	/***************************************************************
	 * Return the actual camera instance
	 ***************************************************************/
	public Camera GetCamera()
	{
		return this.myCamera;
	}
	
	/***************************************************************
	 * Pause the rotation of the camera
	 ***************************************************************/
	public void PauseCamera()
	{
		// UnpauseCamera restores exactly these three values, so it must follow a PauseCamera call;
		// while paused, Zoom takes the iPad pose and field of view on every device.
		this.pausedRotation = this.zoomTransform.localEulerAngles;
		this.pausedTransform = this.zoomTransform.localPosition;
		this.pausedFov = this.myCamera.fieldOfView;
		
		this.zoomTransform.localEulerAngles = this.iPadRotation;
		this.zoomTransform.localPosition = this.iPadTransform;
		this.myCamera.fieldOfView = this.iPadFov;
	}
	
	/***************************************************************
	 * Unpause the rotation of the camera
	 ***************************************************************/
	public void UnpauseCamera()
	{
		this.zoomTransform.localEulerAngles = this.pausedRotation;
		this.zoomTransform.localPosition = this.pausedTransform;
		this.myCamera.fieldOfView = this.pausedFov;
	}
	
	public void Shake()
	{
		// Plays the tween on the Shake object; ShakeEnd clears the offset it leaves behind.
		this.shake.Play();
	}
	
	public void ShakeEnd()
	{
		this.shakeTransform.localPosition = Vector3.zero;
	}
}

/*
 * A bonus icon showing one of three 3D models, selected by ICON_TYPE. SetType turns off every
 * model and then shows the chosen one, and Hide and Show switch only that model. SetPosition
 * places the icon at unit scale and starts its pulse tween, and Launch plays the launch and
 * scale-up tweens together.
 */
using UnityEngine;


public class BonusIcon : MonoBehaviour
{	
	
	public enum ICON_TYPE
	{
		MULTIPLIER,
		BALLS,
		TICKETS
	};
	
	private Transform myTransform;
	private ICON_TYPE myType;
	private Renderer multiplierRenderer;
	private Renderer ballsRenderer;
	private Renderer ticketsRenderer;
	
	
	iTweenEvent launch;
	iTweenEvent scaleUp;
	iTweenEvent pulse;
	
	void Awake ()
	{
		myTransform = transform;
		
		Transform icons3D = myTransform.Find ("bonus_icons3D");
		ballsRenderer = icons3D.Find ("bonus_icon3D_balls").renderer;
		multiplierRenderer = icons3D.Find ("bonus_icon3D_multiplier").renderer;
		ticketsRenderer = icons3D.Find ("bonus_icon_3D_tickets").renderer;
		
		
		launch = iTweenEvent.GetEvent (gameObject, "Launch");
		scaleUp = iTweenEvent.GetEvent (gameObject, "ScaleUp");
		pulse = iTweenEvent.GetEvent (gameObject, "Pulse");
	}//Awake
	
	public void SetType (ICON_TYPE iconType)
	{
		// All three are switched off first so a change of type leaves only the new model visible.
		multiplierRenderer.enabled = false;
		ballsRenderer.enabled = false;
		ticketsRenderer.enabled = false;
		
		myType = iconType;
		
		Show ();
	}//SetType
	
	public void SetPosition (Vector3 pos)
	{
		myTransform.position = pos;
		// Scale is reset before the pulse starts, so each placement begins at unit size.
		myTransform.localScale = new Vector3 (1, 1, 1);
		pulse.Play ();
	}//SetPosition
	
	public void Launch ()
	{
		launch.Play ();
		scaleUp.Play ();
	}//Launch
	
	public void Hide ()
	{
		// Only the current type's renderer is touched; the other two are left as they are.
		if (myType == ICON_TYPE.MULTIPLIER) {
			multiplierRenderer.enabled = false;
		} else if (myType == ICON_TYPE.BALLS) {
			ballsRenderer.enabled = false;
		} else if (myType == ICON_TYPE.TICKETS) {
			ticketsRenderer.enabled = false;
		}
	}//Hide
	
	public void Show ()
	{
		if (myType == ICON_TYPE.MULTIPLIER) {
			multiplierRenderer.enabled = true;
		} else if (myType == ICON_TYPE.BALLS) {
			ballsRenderer.enabled = true;
		} else if (myType == ICON_TYPE.TICKETS) {
			ticketsRenderer.enabled = true;
		}
	}//Show
}//class

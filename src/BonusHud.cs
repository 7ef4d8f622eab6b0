/*
 * Shows a bonus sprite that plays an animation and moves up, then hides it again. Start places it
 * at the iPad x when the GUI x scale is above 1 and at the iPhone x otherwise, and remembers that
 * spot. MoveUpEnd hides the sprite and returns it there.
 */
using UnityEngine;

public class BonusHud : MonoBehaviour
{
	/// <summary>
	/// Values are cast to int as animation indexes for PackedSprite.PlayAnim, so this order must
	/// match the sprite's animation list.
	/// </summary>
	public enum BONUS_ANIM{
		EXTRA_BALL,
		EXTRA_TICKETS,
		SCORE_BONUS
	};
	
	
	
	public float iPhonePosX;
	public float iPadPosX;
	Renderer myRenderer;
	PackedSprite myPackedSprite;
	Transform myTransform;
	Vector3 myOriginalPosition;
	
	iTweenEvent moveUp;
	
	void Start ()
	{
		
		myRenderer = renderer;
		myRenderer.enabled = false;
		myPackedSprite = (PackedSprite) GetComponent(typeof(PackedSprite));
		
		myTransform = transform;
		
		moveUp = iTweenEvent.GetEvent (gameObject, "MoveUp");
		
		if (GameFlow.GetGuiXScale () > 1f) {
			myTransform.localPosition = new Vector3 (iPadPosX, myTransform.localPosition.y, myTransform.localPosition.z);
		} else {
			myTransform.localPosition = new Vector3 (iPhonePosX, myTransform.localPosition.y, myTransform.localPosition.z);
		}
		
		myOriginalPosition = myTransform.localPosition;
	}//Start
	
	
	public void ShowExtraBallBonus ()
	{
		myRenderer.enabled = true;
		myPackedSprite.PlayAnim ((int)BONUS_ANIM.EXTRA_BALL);
		moveUp.Play ();
	}//ShowExtraBallBonus
	
	public void ShowExtraTicketBonus ()
	{
		myRenderer.enabled = true;
		myPackedSprite.PlayAnim ((int)BONUS_ANIM.EXTRA_TICKETS);
		moveUp.Play ();
	}//ShowExtraTicketBonus
	
	public void ShowScoreBonus ()
	{
		myRenderer.enabled = true;
		myPackedSprite.PlayAnim ((int)BONUS_ANIM.SCORE_BONUS);
		moveUp.Play ();
	}//ShowScoreBonus
	
	/// <summary>
	/// Resets the sprite so the next Show call starts hidden-then-shown from the same place.
	/// </summary>
	public void MoveUpEnd ()
	{
		myRenderer.enabled = false;
		myTransform.localPosition = myOriginalPosition;
	}//MoveUpEnd
}//class

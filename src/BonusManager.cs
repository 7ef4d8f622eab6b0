/*
 * Places three bonus icons, for multiplier, tickets and extra ball, on random slots from pos, and
 * pays out when BonusEarned gets the slot index one of them sits on. A hit applies the reward,
 * launches that icon, hides the other two and shows the next popup from a ring of pooled BonusHud
 * objects. LaunchComplete hides the icons and restarts RepositionIcons, which picks new slots
 * after a one-second wait. A running bonus count triggers the On Fire and Blue Fire banners once
 * each, and Update fades their sprites toward target colors set by the Play and Fade methods.
 * Three Perfect popups can also be replayed and their tallies kept.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusManager : MonoBehaviour
{
	public BonusHud bonusHudPrefab;
	/// <summary>
	/// Candidate icon positions; an icon's index into this array is what BonusEarned compares
	/// against, so it must hold at least one entry or RepositionIcons indexes out of range.
	/// </summary>
	public Vector3[] pos;
	public int numBonusTickets;
	
	private BonusIcon	multiplierIcon;
	private BonusIcon	ballsIcon;
	private BonusIcon	ticketsIcon;
	/// <summary>
	/// Slot index of each icon in pos, or -999 when that icon is not on the table; -999 can never
	/// equal a real slot, since slots run from 0 to pos.Length - 1.
	/// </summary>
	private int			posMultiplierIndex;
	private int			posBallsIndex;
	private int			posTicketsIndex;
	
	private Table		table;
	
	private BonusHud[]	bonusHud;
	/// <summary>
	/// Next popup to use from bonusHud; it wraps, so the five popups are reused in turn by every
	/// bonus type.
	/// </summary>
	private int			bonusHudIndex;
	private Transform	cameraTransform;
	private Transform	bonusHuds;
	
	private iTweenEvent onFireScaleUp;
	private Transform	onFireTransform;
	private Renderer	onFireTextRenderer;
	private PackedSprite onFireTextPackedSprite;
	private Renderer	onFireLogoRenderer;
	private PackedSprite onFireLogoPackedSprite;
	/// <summary>
	/// Colors Update fades the On Fire text and logo toward; they equal the shown color with alpha
	/// 1 while the banner holds, and the same color with alpha 0 once FadeOnFire runs.
	/// </summary>
	private Color		onFireTargetColor;
	private Color		onFireLogoTargetColor;
	/// <summary>
	/// Set once a banner has played, so each banner triggers only the first time the count reaches
	/// its threshold; after Awake nothing sets these back to false.
	/// </summary>
	private bool		showedOnFire;
	
	private Transform	blueFireTransform;
	private Renderer	blueFireTextRenderer;
	private iTweenEvent blueFireScaleUp;
	private iTweenEvent blueFireRotate;
	private PackedSprite blueFireTextPackedSprite;
	private Renderer	blueFireLogoRenderer;
	private PackedSprite blueFireLogoPackedSprite;
	private Color		blueFireTargetColor;
	private Color		blueFireLogoTargetColor;
	private bool		showedBlueFire;
	
	private Transform	perfectBonusTransform;
	private iTweenEvent perfectBonusMove;
	/// <summary>
	/// Start positions saved in Awake so each Perfect popup can be put back before its Move tween
	/// replays.
	/// </summary>
	private Vector3		originalPerfectBonusPosition;
	
	private Transform	perfect100Transform;
	private iTweenEvent perfect100Move;
	private Vector3		originalPerfect100Position;
	
	private Transform	perfect50Transform;
	private iTweenEvent perfect50Move;
	private Vector3		originalPerfect50Position;
	
	/// <summary>
	/// Bonuses earned so far; it only grows, and drives the On Fire (3 to 5) and Burning Up (6 and
	/// up) states.
	/// </summary>
	private int			count;
	private int			perfect50Count;
	private int			perfect100Count;
	
	private void Awake()
	{
		this.multiplierIcon = (BonusIcon)this.transform.Find("MultiplierBonusIcon").GetComponent(typeof(BonusIcon));
		this.ballsIcon		= (BonusIcon)this.transform.Find("BallsBonusIcon").GetComponent(typeof(BonusIcon));
		this.ticketsIcon	= (BonusIcon)this.transform.Find("TicketsBonusIcon").GetComponent(typeof(BonusIcon));
		
		this.table			= (Table)GameObject.Find("Table").GetComponent(typeof(Table));
		
		this.bonusHuds		= this.transform.Find("BonusHuds");
		
		// get references to onfire objects and components
		GameObject onFireGameObj = this.bonusHuds.Find("OnFire").gameObject;
		GameObject onfireText = onFireGameObj.transform.Find("OnFireText").gameObject;
		GameObject onfireLogo = onFireGameObj.transform.Find("OnFireLogo").gameObject;
		this.onFireTextRenderer = onfireText.renderer;
		// Banner sprites start hidden; Update only fades a sprite while its renderer is enabled,
		// and PlayOnFire or PlayBlueFire enable them.
		this.onFireTextRenderer.enabled = false;
		this.onFireLogoRenderer = onfireLogo.renderer;
		this.onFireLogoRenderer.enabled = false;
		this.onFireTransform = onFireGameObj.transform;
		this.onFireScaleUp = iTweenEvent.GetEvent(onFireGameObj, "ScaleUp");
		this.onFireTextPackedSprite = (PackedSprite)onfireText.GetComponent(typeof(PackedSprite));
		this.onFireLogoPackedSprite = (PackedSprite)onfireLogo.GetComponent(typeof(PackedSprite));
		
		// get references to blue fire objects and components
		GameObject blueFireGameObj = this.bonusHuds.Find("BlueFire").gameObject;
		GameObject blueFireText = blueFireGameObj.transform.Find("BlueFireText").gameObject;
		GameObject blueFireLogo = blueFireGameObj.transform.Find("BlueFireLogo").gameObject;
		this.blueFireTextRenderer = blueFireText.renderer;
		this.blueFireTextRenderer.enabled = false;
		this.blueFireLogoRenderer = blueFireLogo.renderer;
		this.blueFireLogoRenderer.enabled = false;
		this.blueFireTransform = blueFireGameObj.transform;
		this.blueFireScaleUp = iTweenEvent.GetEvent(blueFireGameObj, "ScaleUp");
		this.blueFireRotate = iTweenEvent.GetEvent(blueFireGameObj, "Rotate");
		this.blueFireTextPackedSprite = (PackedSprite)blueFireText.GetComponent(typeof(PackedSprite));
		this.blueFireLogoPackedSprite = (PackedSprite)blueFireLogo.GetComponent(typeof(PackedSprite));
		
		// get references to perfectbonus objects and component
		GameObject perfectBonus = this.bonusHuds.Find("PerfectBonus").gameObject;
		this.perfectBonusTransform = perfectBonus.transform;
		this.perfectBonusMove = iTweenEvent.GetEvent(perfectBonus, "Move");
		this.originalPerfectBonusPosition = this.perfectBonusTransform.localPosition;
		
		// get references to perfect100 objects and component
		GameObject perfect100 = this.bonusHuds.Find("Perfect100").gameObject;
		this.perfect100Transform = perfect100.transform;
		this.perfect100Move = iTweenEvent.GetEvent(perfect100, "Move");
		this.originalPerfect100Position = this.perfect100Transform.localPosition;
		
		// get references to perfect50 objects and component
		GameObject perfect50 = this.bonusHuds.Find("Perfect50").gameObject;
		this.perfect50Transform = perfect50.transform;
		this.perfect50Move = iTweenEvent.GetEvent(perfect50, "Move");
		this.originalPerfect50Position = this.perfect50Transform.localPosition;
		
		
		this.cameraTransform = GameObject.Find("Main Camera").transform;
		
		this.bonusHud = new BonusHud[5];
		for(int i = 0; i < this.bonusHud.Length; i++)
		{
			this.bonusHud[i] = (BonusHud)Instantiate(this.bonusHudPrefab);
			this.bonusHud[i].transform.parent = this.bonusHuds;
		}
		
		// Zeroing the container's local position and rotation after parenting puts it, with its
		// popups, at the camera's own position and facing, so it moves with the view.
		this.bonusHuds.parent = this.cameraTransform;
		this.bonusHuds.localPosition = Vector3.zero;
		this.bonusHuds.localRotation = Quaternion.identity;
		
		// No icon is placed until RepositionIcons finishes its first wait, so BonusEarned matches
		// no index until then.
		this.posMultiplierIndex		= -999;
		this.posTicketsIndex		= -999;
		this.posBallsIndex			= -999;
		
		this.showedOnFire			= false;
		this.showedBlueFire			= false;
		
		this.count					= 0;
		this.perfect50Count			= 0;
		this.perfect100Count		= 0;
	}
	
	// Use this for initialization
	private void Start ()
	{
		this.multiplierIcon.SetType(BonusIcon.ICON_TYPE.MULTIPLIER);
		this.ballsIcon.SetType(BonusIcon.ICON_TYPE.BALLS);
		this.ticketsIcon.SetType(BonusIcon.ICON_TYPE.TICKETS);

		this.StartCoroutine(this.RepositionIcons());
		
		this.bonusHudIndex		= 0;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Each banner sprite moves toward its target color by a step scaled by Time.deltaTime * 4;
		// once alpha falls below 0.01 the renderer is switched off, which also stops further
		// updates for that sprite until its banner plays again.
		if(this.onFireTextRenderer.enabled) {
			this.onFireTextPackedSprite.SetColor(MathS.ColorLerp(this.onFireTextPackedSprite.color, this.onFireTargetColor, Time.deltaTime * 4f));
			if(this.onFireTextPackedSprite.color.a < 0.01f) {
				this.onFireTextRenderer.enabled = false;
			}
		}
		
		if(this.onFireLogoRenderer.enabled) {
			this.onFireLogoPackedSprite.SetColor(MathS.ColorLerp(this.onFireLogoPackedSprite.color, this.onFireLogoTargetColor, Time.deltaTime * 4f));
			if(this.onFireLogoPackedSprite.color.a < 0.01f) {
				this.onFireLogoRenderer.enabled = false;
			}
		}
		
		if(this.blueFireTextRenderer.enabled) {
			this.blueFireTextPackedSprite.SetColor(MathS.ColorLerp(this.blueFireTextPackedSprite.color, this.blueFireTargetColor, Time.deltaTime * 4f));
			if(this.blueFireTextPackedSprite.color.a < 0.01f) {
				this.blueFireTextRenderer.enabled = false;
			}
		}
		
		if(this.blueFireLogoRenderer.enabled) {
			this.blueFireLogoPackedSprite.SetColor(MathS.ColorLerp(this.blueFireLogoPackedSprite.color, this.blueFireLogoTargetColor, Time.deltaTime * 4f));
			if(this.blueFireLogoPackedSprite.color.a < 0.01f) {
				this.blueFireLogoRenderer.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Returns true when index is the slot of a shown icon. Icons are tested in the order
	/// multiplier, tickets, balls; after RepositionIcons no two share a slot, so at most one branch
	/// matches. Every hit clears all three slots to -999, so no further bonus can be earned until
	/// RepositionIcons places the icons again.
	/// </summary>
	public bool BonusEarned(int index)
	{
		bool earned = false;
		
		if(this.posMultiplierIndex == index)
		{
			ScoreManager.AddMultiplier();
			this.bonusHud[this.bonusHudIndex].ShowScoreBonus();
			this.IncrementBonusHudIndex();
			this.multiplierIcon.Launch();
			this.ticketsIcon.Hide();
			this.ballsIcon.Hide();
			this.table.PlayBonusMultiplierSfx();
			earned = true;
			this.posMultiplierIndex	= -999;
			this.posTicketsIndex	= -999;
			this.posBallsIndex		= -999;
			this.count++;
		}
		else if(this.posTicketsIndex == index)
		{
			ScoreManager.AddCurrentGameTickets(this.numBonusTickets);
			this.bonusHud[this.bonusHudIndex].ShowExtraTicketBonus();
			this.IncrementBonusHudIndex();
			this.ticketsIcon.Launch();
			this.ballsIcon.Hide();
			this.multiplierIcon.Hide();
			this.table.PlayBonusTicketSfx();
			earned = true;
			this.posMultiplierIndex	= -999;
			this.posTicketsIndex	= -999;
			this.posBallsIndex		= -999;
			this.count++;
		}
		else if(this.posBallsIndex == index)
		{
			this.ballsIcon.Launch();
			this.ticketsIcon.Hide();
			this.multiplierIcon.Hide();
			this.bonusHud[this.bonusHudIndex].ShowExtraBallBonus();
			this.IncrementBonusHudIndex();
			this.table.PlayBonusBallSfx();
			earned = true;
			this.posMultiplierIndex	= -999;
			this.posTicketsIndex	= -999;
			this.posBallsIndex		= -999;
			this.count++;
		}
		
		// check bonus level
		if(this.count == 3 && !this.showedOnFire) {
			this.PlayOnFire();
		}
		if(this.count == 6 && !this.showedBlueFire) {
			this.PlayBlueFire();
		}
		
		return earned;
	}
	
	/// <summary>
	/// These report whether an icon sits at index without changing state; all three are false for
	/// every slot while the slots hold -999.
	/// </summary>
	public bool IsBallBonus(int index)
	{
		return this.posBallsIndex == index;
	}
	
	public bool IsMultiplierBonus(int index)
	{
		return this.posMultiplierIndex == index;
	}
	
	public bool IsTicketBonus(int index)
	{
		return this.posTicketsIndex == index;
	}
	
	/// <summary>
	/// Hides all icons, the launched one included, and schedules a new placement; BonusEarned
	/// cannot match again until that placement finishes a second later.
	/// </summary>
	public void LaunchComplete()
	{
		this.multiplierIcon.Hide();
		this.ticketsIcon.Hide();
		this.ballsIcon.Hide();
		
		this.StartCoroutine(this.RepositionIcons());
	}
	
	/// <summary>
	/// Each icon's slot is picked independently, so icons can land on the same slot; the collisions
	/// are then removed so that at most one icon keeps any slot.
	/// </summary>
	private IEnumerator RepositionIcons()
	{
		yield return new WaitForSeconds(1f);
		
		this.posMultiplierIndex = UnityEngine.Random.Range(0, this.pos.Length);
		this.multiplierIcon.Show();
		this.multiplierIcon.SetPosition(this.pos[this.posMultiplierIndex]);
		
		this.posTicketsIndex = UnityEngine.Random.Range(0, this.pos.Length);
		this.ticketsIcon.Show();
		this.ticketsIcon.SetPosition(this.pos[this.posTicketsIndex]);
		
		this.posBallsIndex = UnityEngine.Random.Range(0, this.pos.Length);
		this.ballsIcon.Show();
		this.ballsIcon.SetPosition(this.pos[this.posBallsIndex]);
		
		// The ball icon gives way to either other icon. Example: with four slots, multiplier 2,
		// tickets 2 and balls 2 sets balls to -999, and the coin flip below then leaves only one
		// of the other two.
		if(this.posBallsIndex == this.posMultiplierIndex || this.posBallsIndex == this.posTicketsIndex) {
			this.ballsIcon.Hide();
			this.posBallsIndex = -999;
		}
		
		if(this.posMultiplierIndex == this.posTicketsIndex) {
			// Range(0,100) gives 0 to 99, so 50 of the 100 values hide the tickets icon and the
			// other 50 hide the multiplier icon.
			if(UnityEngine.Random.Range(0,100) >= 50) {
				this.ticketsIcon.Hide();
				this.posTicketsIndex = -999;
			}
			else {
				this.multiplierIcon.Hide();
				this.posMultiplierIndex = -999;
			}
		}
	}
	
	/// <summary>
	/// Advances round-robin; with five popups the index goes 3, 4, then back to 0.
	/// </summary>
	private void IncrementBonusHudIndex()
	{
		this.bonusHudIndex++;
		if(this.bonusHudIndex >= this.bonusHud.Length) {
			this.bonusHudIndex = 0;
		}
	}
	
	/// <summary>
	/// The popup container was moved under the camera in Awake, so it is no longer destroyed along
	/// with this object and has to be destroyed here; the pool entries are set to null as their
	/// popups go.
	/// </summary>
	public void ExitBackend()
	{
		for(int i = 0; i < this.bonusHud.Length; i++)
		{
			Destroy(this.bonusHud[i].gameObject);
			this.bonusHud[i] = null;
		}
		
		Destroy(this.bonusHuds.gameObject);
	}
	
	public int GetBonusCount()
	{
		return this.count;
	}
	
	/// <summary>
	/// On Fire covers counts 3 to 5 and Burning Up starts at 6, so at most one of the two is true.
	/// </summary>
	public bool IsOnFire()
	{
		return this.count >= 3 && this.count <= 5;
	}
	
	public bool IsBurningUp()
	{
		return this.count >= 6;
	}
	
	/// <summary>
	/// The banner is shrunk to 0.1 before the ScaleUp tween plays, so it grows from small each
	/// time; alpha is forced to 1 and copied into the target color, so Update holds it fully shown
	/// until EndOnFire starts the fade.
	/// </summary>
	private void PlayOnFire()
	{
		this.onFireTransform.localScale = new Vector3(0.1f, 0.1f, 1f);
		
		this.onFireTextRenderer.enabled = true;
		this.onFireScaleUp.Play();
		this.onFireTextPackedSprite.SetColor(new Color(this.onFireTextPackedSprite.color.r, this.onFireTextPackedSprite.color.g, this.onFireTextPackedSprite.color.b, 1f));
		this.onFireTargetColor = this.onFireTextPackedSprite.color;
		
		this.onFireLogoRenderer.enabled = true;
		this.onFireLogoPackedSprite.SetColor(new Color(this.onFireLogoPackedSprite.color.r, this.onFireLogoPackedSprite.color.g, this.onFireLogoPackedSprite.color.b, 1f));
		this.onFireLogoTargetColor = this.onFireLogoPackedSprite.color;
		
		this.showedOnFire = true;
	}
	/// <summary>
	/// The fade starts one second after the call: FadeOnFire swaps the targets for the same colors
	/// with alpha 0, and Update then fades and hides the sprites.
	/// </summary>
	public void EndOnFire()
	{
		this.StartCoroutine(this.FadeOnFire());
	}
	private IEnumerator FadeOnFire()
	{
		yield return new WaitForSeconds(1f);
		this.onFireTargetColor = new Color(this.onFireTextPackedSprite.color.r, this.onFireTextPackedSprite.color.g, this.onFireTextPackedSprite.color.b, 0f);
		this.onFireLogoTargetColor = new Color(this.onFireLogoPackedSprite.color.r, this.onFireLogoPackedSprite.color.g, this.onFireLogoPackedSprite.color.b, 0f);
	}
	
	/// <summary>
	/// Works like PlayOnFire, and also resets the rotation to identity so the Rotate tween starts
	/// from upright.
	/// </summary>
	private void PlayBlueFire()
	{
		this.blueFireTransform.localRotation = Quaternion.identity;
		this.blueFireTransform.localScale = new Vector3(0.1f, 0.1f, 1f);
		
		this.blueFireTextRenderer.enabled = true;
		this.blueFireLogoRenderer.enabled = true;
		this.blueFireScaleUp.Play();
		this.blueFireRotate.Play();
		this.blueFireTextPackedSprite.SetColor(new Color(this.blueFireTextPackedSprite.color.r, this.blueFireTextPackedSprite.color.g, this.blueFireTextPackedSprite.color.b, 1f));
		this.blueFireTargetColor = this.blueFireTextPackedSprite.color;
		this.blueFireLogoPackedSprite.SetColor(new Color(this.blueFireLogoPackedSprite.color.r, this.blueFireLogoPackedSprite.color.g, this.blueFireLogoPackedSprite.color.b, 1f));
		this.blueFireLogoTargetColor = this.blueFireLogoPackedSprite.color;
		
		this.showedBlueFire = true;
	}
	public void EndBlueFire()
	{
		this.StartCoroutine(this.FadeBlueFire());
	}
	private IEnumerator FadeBlueFire()
	{
		yield return new WaitForSeconds(1f);
		this.blueFireTargetColor = new Color(this.blueFireTextPackedSprite.color.r, this.blueFireTextPackedSprite.color.g, this.blueFireTextPackedSprite.color.b, 0f);
		this.blueFireLogoTargetColor = new Color(this.blueFireLogoPackedSprite.color.r, this.blueFireLogoPackedSprite.color.g, this.blueFireLogoPackedSprite.color.b, 0f);
	}
	
	/// <summary>
	/// Each Perfect popup is put back at its saved start position before its Move tween plays, so
	/// repeated calls start from the same place.
	/// </summary>
	public void PlayPerfectBonus()
	{
		this.perfectBonusTransform.localPosition = this.originalPerfectBonusPosition;
		this.perfectBonusMove.Play();
	}
	
	public void PlayPerfect100()
	{
		this.perfect100Transform.localPosition = this.originalPerfect100Position;
		this.perfect100Move.Play();
	}
	
	public void PlayPerfect50()
	{
		this.perfect50Transform.localPosition = this.originalPerfect50Position;
		this.perfect50Move.Play();
	}
	
	/// <summary>
	/// Tally counters that only grow; they are read through the two Get methods below.
	/// </summary>
	public void Register50()
	{
		this.perfect50Count++;
	}
	
	public void Register100()
	{
		this.perfect100Count++;
	}
	
	public int GetPerfect50Count()
	{
		return this.perfect50Count;
	}
	
	public int GetPerfect100Count()
	{
		return this.perfect100Count;
	}
}

/*
 * Holds references to game audio clips and per-sound volume factors, all set in the Inspector. The
 * class has no methods, so playing the clips and applying the factors happen in whatever code
 * reads these fields.
 */
using UnityEngine;

public class GameAudioAssets : MonoBehaviour
{
	public AudioClip gameBeginClip;
	public AudioClip gameStartClip;
	public AudioClip gameEndClip;
	
	public AudioClip launchClip;
	public AudioClip rollClip;
	public AudioClip holeClip;
	public AudioClip rollBackboardClip;
	public AudioClip ballClackClip;
	
	/// <summary>
	/// A float factor paired with the clip above it. Only alleyBank, hitRubber, hitBacking,
	/// hitGuard and ballClack have such factors.
	/// </summary>
	public float ballClackVolumeFactor;

	public AudioClip alleyBankClip;
	
	public float alleyBankVolumeFactor;
	
	public AudioClip hitRubberClip;
	
	public float hitRubberVolumeFactor;
	
	public AudioClip hitBackingClip;
	
	public float hitBackingVolumeFactor;
	
	public AudioClip hitGuardClip;
	
	public float hitGuardVolumeFactor;
	
	public AudioClip score10Clip;
	public AudioClip score20Clip;
	public AudioClip score30Clip;
	public AudioClip score40Clip;
	public AudioClip score50Clip;
	public AudioClip score100Clip;
	
	public AudioClip bonusLong1Clip;
	public AudioClip bonusLong2Clip;
	public AudioClip bonusLong3Clip;
	
	public AudioClip bonusExplosionClip;
	
	public AudioClip slowStartClip;
	
	public AudioClip slowEndClip;
	
	public AudioClip perfectGameTune;
	public AudioClip gameCheer;
	
	public AudioClip fireLaunchClip;
	public AudioClip fireLoopClip;
	public AudioClip fireFoomClip;
}

/*
 * Creates the pool of balls and their shadows and launches them in order. SetBallStartPosition
 * must come before LaunchNextBall, because it picks the first ball not yet launched and marks it
 * as the last ball when it is the only one left. Ball reports the collisions that start or stop
 * slow motion, and Update blends Time.timeScale toward the target they set. RegisterScore counts
 * finished balls and, once all are in, awards achievements, tickets and the game-over state.
 */
using UnityEngine;
using System.Collections;


// This class deals with ball related physics
public class BallManager : MonoBehaviour {
	
	public Ball ball;
	public int numBalls;
	public float maxBallPushForce;
	
	public Shadow shadowPrefab;
	
	
	private int numBallsRegistered;
	private int totalBalls;
	private Ball[] balls;
	private float maxPushForce;
	private float ballStartXPosition;
	private Shadow[] myShadow;
	private float accelerometerInput;
	
	//Slow motion
	private float targetTimeScale;
	/// <summary>
	/// Lerp factor for the time-scale blend; reset to 0 on each slow-motion change and raised every
	/// GAME frame.
	/// </summary>
	private float timeScaleTime;
	private float timeScaleSpeed = 2f;
	/// <summary>
	/// Guards StopSlowMotion so the end sound plays once for each StartSlowMotion.
	/// </summary>
	private bool stoppedSloMo = true;
	
	
	private ScoreManager scoreManager;
	private Table table;
	private MainGame mainGame;
	private CameraLogic cameraLogic;
	private BonusManager bonusManager;
	/// <summary>
	/// Index of the ball chosen when only one was left; -1 until then. Ball compares its own index
	/// against it for slow-motion triggers.
	/// </summary>
	private int lastBallIndex;
	private int currentBallIndex;
	
	void Awake (){

		scoreManager = (ScoreManager)GameObject.Find ("GameEngine").GetComponent(typeof(ScoreManager));
		table = (Table)GameObject.Find("Table").GetComponent(typeof(Table));
		mainGame = (MainGame)GameObject.Find("Game").GetComponent(typeof(MainGame));
		cameraLogic = (CameraLogic)GameObject.Find("Main Camera").GetComponent(typeof(CameraLogic));
		bonusManager = (BonusManager)GameObject.Find("BonusManager").GetComponent(typeof(BonusManager));
		
		maxPushForce = maxBallPushForce;
		balls = new Ball[numBalls];
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			// Desktop builds get one shadow per ball, indexed like the balls.
			myShadow = new Shadow [1]; //one shared shadow on these platforms
		} else {
			myShadow = new Shadow [numBalls];
		}
		
		//View shadow in editor - BALLS
		for (int i=0; i < myShadow.Length; i++) {
			myShadow [i] = (Shadow) Object.Instantiate (shadowPrefab);
			myShadow [i].transform.parent = this.transform;
		}
		
		// Balls wait in a row that steps 0.08 back in z and 0.008 up in y: ball 0 sits at (-0.3,
		// 0.455, -0.858) and ball 2 at (-0.3, 0.471, -1.018).
		float ballZOffset = -0.858f;
		float y = 0.455f;
		
		
		for (int i=0; i < balls.Length; i++) {
			balls [i] = (Ball)Instantiate (ball, new Vector3 (-0.3f, y, ballZOffset), Random.rotation);
			ballZOffset -= 0.08f;
			y += 0.008f;
			balls [i].GetTransform ().parent = this.transform;
		}
		
		numBallsRegistered = 0;
		totalBalls = balls.Length;
		lastBallIndex = -1;
		
		targetTimeScale = 1f;
		timeScaleTime = 0f;
	} //Awake


	void Update ()
	{
		if (GameStateManager.GetGameState () == GAME_STATE.GAME) {
			// The blend factor grows by twice the smoothed frame time, so each blend toward a new
			// target restarts from factor 0.
			Time.timeScale = MathS.Lerp (Time.timeScale, targetTimeScale, timeScaleTime);
			timeScaleTime += Time.smoothDeltaTime * timeScaleSpeed;
			// Scaling the physics step with timeScale keeps about 100 physics steps per real
			// second: at 0.15 the step is 0.0015 game seconds, and 0.15 game seconds pass per real
			// second.
			Time.fixedDeltaTime = 0.01f * Time.timeScale;

				// While any ball is still waiting, the target is pinned to normal speed, so slow
				// motion holds only after the last ball has been launched.
				if (GetNumBallsLeft () > 0) {
						targetTimeScale = 1f;
						cameraLogic.SetTarget (null);
				}
		}
		
	}//Update
	
	//xDelta = Offset of swipe from 0
	//launchForce = Force placed on ball
	public void LaunchNextBall (float xDelta, float launchForce) {
		if (GetNumBallsLeft () > 0) {
			// With xDelta 0.1, launchForce 1.5 and maxPushForce 10, the force clamps to 1 and the
			// impulse is (1, 0, -10).
			float force = Mathf.Clamp (launchForce, 0.2f, 1f);
			Shadow shadow;
			
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				shadow = myShadow [0];
			} else {
				shadow = myShadow [currentBallIndex];
			}
			
			//IMPORTANT, THIS IS WHERE THE BALL GET LAUNCHED FROM. IT'S KEY!
			balls [currentBallIndex].Launch (new Vector3 (xDelta, 0, -1) * force * maxPushForce, ballStartXPosition, shadow, currentBallIndex, mainGame.ShowBallTrail ());
			
		}
	}//LaunchNextBall
	
	/// <summary>
	/// Chooses the next ball and records its start x; Launch later places the ball at that x.
	/// </summary>
	public void SetBallStartPosition (float xPos)
	{
		
		
		ballStartXPosition = xPos;
		
		if (GetNumBallsLeft () > 0) {
			currentBallIndex = GetNextBallIndex ();
			if (currentBallIndex >= 0) {
				
				// The only ball still waiting becomes the last ball, whose backboard and exit
				// collisions drive slow motion.
				if (GetNumBallsLeft () == 1) {
					lastBallIndex = currentBallIndex;
				}
				
				balls [currentBallIndex].GetTransform ().position = Vector3.zero;
			}
		}
	}//SetBallStartPosition
	
	//How many balls left to use
	public int GetNumBallsLeft ()
	{
		// Counts balls that are still launchable and not in play; it is 0 when the array has not
		// been created.
		int numBallsLeft = 0;

		if (balls != null) {
			for (int i=0; i<balls.Length; i++) {
				if (balls [i].CanBeLaunched () && !balls [i].IsActive ()) {
					numBallsLeft++;
				}
			}
		}
		return numBallsLeft;
	}//GetNumBallsLeft
	
	
	/// <summary>
	/// Lowest index wins, so balls are used in array order; -1 when none is free.
	/// </summary>
	private int GetNextBallIndex ()
	{
		for (int i=0; i<balls.Length; i++) {
			if (balls [i].CanBeLaunched () && !balls [i].IsActive ()) {
				return i;
			}
		}
		
		return -1;
	}//GetNextBallIndex
	
	public IEnumerator RegisterScore ()
	{
		//Called when LAST Ball gets logged
		numBallsRegistered++;
		// Only the call that brings the count up to totalBalls ends the game; AddTotalBalls raises
		// that threshold for extra balls.
		if (numBallsRegistered >= totalBalls) {
			
			bool playPerfectTune = false;
			
			// Each perfect check needs a count at least equal to the number of balls, and any
			// perfect choice replaces the normal end sound.
			if (bonusManager.GetBonusCount () >= totalBalls) {
				bonusManager.PlayPerfectBonus ();
				playPerfectTune = true;
				GameCenter.SubmitAchievement ("com.ObleRix.BallHop.Perfect_Bonus");
			}
			
			if (bonusManager.GetPerfect50Count () >= totalBalls) {
				bonusManager.PlayPerfect50 ();
				playPerfectTune = true;
				GameCenter.SubmitAchievement ("com.ObleRix.BallHop.Perfect_50");
			}
			
			if (bonusManager.GetPerfect100Count () >= totalBalls) {
				bonusManager.PlayPerfect100 ();
				playPerfectTune = true;
				GameCenter.SubmitAchievement ("com.ObleRix.BallHop.Perfect_100");
			}
			
			if (bonusManager.IsOnFire ()) {
				GameCenter.SubmitAchievement ("com.ObleRix.BallHop.First_Fire");
			}
			
			if (bonusManager.IsBurningUp ()) {
				// Burning up also submits the first-fire achievement.
				GameCenter.SubmitAchievement ("com.ObleRix.BallHop.First_Fire");
				GameCenter.SubmitAchievement ("com.ObleRix.BallHop.First_BurningUp");
			}
			
			StopSlowMotion();
			mainGame.DisablePauseButtons();
			
			// A two-second pause in scaled time comes before the game-over state and its sound.
			yield return new WaitForSeconds(2);
			
			GameStateManager.SetGameState(GAME_STATE.GAME_OVER_REWARD);
			
			if (!playPerfectTune) {
				table.PlayGameEndSfx();
			}		
			else {
				table.PlayPerfectTune();
			}
			
			// Tickets are added as the floor of 1.25% of the score, so 1000 points give 12
			// tickets.
			ScoreManager.AddCurrentGameTickets(Mathf.FloorToInt(ScoreManager.GetScore() * 0.0125f));
			GameCenter.SubmitScore (ScoreManager.GetScore(), ScoreManager.GetCurrentGameTickets());
			ScoreManager.AddTickets(ScoreManager.GetCurrentGameTickets());
			scoreManager.AddGamesPlayed();
			
			GameFlow gameFlow = (GameFlow)GameObject.Find ("GameEngine").GetComponent(typeof(GameFlow));
			if (gameFlow.IsWebBuild ()) {
				Leaderboards leaderboards = (Leaderboards)GameObject.Find ("GameEngine").GetComponent(typeof(Leaderboards));
				StartCoroutine (leaderboards.AddScore (ScoreManager.GetScore()));
			}
		}//if(numBallsRegistered >= totalBalls
	}//RegisterScore
	
	public void AddTotalBalls ()
	{
		// Lets an extra ball count toward the number RegisterScore waits for.
		totalBalls++;
	}//AddTotalBalls
	
	public void SetSpinFactor (float spin)
	{
		// Ball reads this in FixedUpdate as the sideways spin input.
		accelerometerInput = spin;
	}//SetSpinFactor
	
	public float GetSpinFactor ()
	{
		return accelerometerInput;
	}//GetSpinFactor
	

	
	/* This is used exclusively to destroy all objects not needed in the back end. (everything in the ballhop scene)*/
	public void ExitBackend ()
	{
		// Destroyed entries are set to null, so a second call does nothing.
		if (balls != null) {
			for (int i=0; i < balls.Length; i++) {
				if(balls[i] != null) {
					Object.Destroy (balls [i].gameObject);
					balls[i] = null;
				}
			}
		}
		
		if (myShadow != null) {
			for (int i=0; i < myShadow.Length; i++) {
				if (myShadow [i] != null) {
					Object.Destroy (myShadow [i].gameObject);
					myShadow [i] = null;
				}
			}
		}
	}//ExitBackend
	
	
	public int GetLastBallIndex() {
		return lastBallIndex;
	}//GetLastBallIndex
	
	public void StartSlowMotion() {
		// Updates that follow blend toward 0.15 speed, once no ball is left waiting.
		targetTimeScale = 0.15f;
		timeScaleTime = 0f;
		table.PlaySlowStartSfx();
		stoppedSloMo = false;
	}//StartSlowMotion
	
	public void StopSlowMotion() {
		// Unlike StartSlowMotion, this runs only once per start, so repeated calls from Ball stay
		// silent.
		if (!stoppedSloMo) {
			targetTimeScale = 1.0f;
			timeScaleTime = 0f;
			table.PlaySlowEndSfx();
			stoppedSloMo = true;
		}
	}//StopSlowMotion
}//class

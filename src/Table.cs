using UnityEngine;

/// <summary>
/// Sits on Game/Table. Plays the table's sounds and scores a ball that drops into a hole.
/// </summary>
public class Table : MonoBehaviour
{
	private GameAudioAssets gameAudioAssets;
	private BallManager ballManager;
	private BonusManager bonusManager;
	private ScoreManager scoreManager;
	private CameraLogic cameraLogic;
	private AudioSource audioSource;
	
	private void Awake()
	{
		gameAudioAssets = (GameAudioAssets)GameObject.Find("GameAudioAssets").GetComponent(typeof(GameAudioAssets));
		ballManager = (BallManager)GameObject.Find("BallManager").GetComponent(typeof(BallManager));
		bonusManager = (BonusManager)GameObject.Find("BonusManager").GetComponent(typeof(BonusManager));
		scoreManager = (ScoreManager)GameObject.Find("GameEngine").GetComponent(typeof(ScoreManager));
		cameraLogic = (CameraLogic)GameObject.Find("Main Camera").GetComponent(typeof(CameraLogic));
		audioSource = gameObject.AddComponent<AudioSource>();
	}
	
	/// <summary>
	/// Called by a Hole's trigger. A ball that has already been scored is ignored. An extra-ball bonus
	/// keeps the ball launchable and adds one to the total, so the game waits for one more ball.
	/// </summary>
	public void BallInHole(Ball ball, int index, int score)
	{
		if(!ball.IsActive())
		{
			return;
		}
		ball.DisableActive();
		ball.PlayEnterHoleSfx();
		
		// Asked before BonusEarned, which clears the bonus positions.
		bool extraBall = bonusManager.IsBallBonus(index);
		if(extraBall)
		{
			ballManager.AddTotalBalls();
		}
		else
		{
			ball.DisableLaunch();
		}
		bonusManager.BonusEarned(index);
		
		if(score == 50)
		{
			bonusManager.Register50();
		}
		if(score == 100)
		{
			bonusManager.Register100();
			cameraLogic.Shake();
		}
		scoreManager.AddScore(score);
		PlayScoreSfx(score);
		
		ball.HideBall();
		StartCoroutine(ballManager.RegisterScore());
	}
	
	public void PlayCheerSfx()
	{
		PlaySfx(gameAudioAssets.gameCheer);
	}
	
	public void PlayGameEndSfx()
	{
		PlaySfx(gameAudioAssets.gameEndClip);
	}
	
	public void PlayPerfectTune()
	{
		PlaySfx(gameAudioAssets.perfectGameTune);
	}
	
	public void PlaySlowStartSfx()
	{
		PlaySfx(gameAudioAssets.slowStartClip);
	}
	
	public void PlaySlowEndSfx()
	{
		PlaySfx(gameAudioAssets.slowEndClip);
	}
	
	public void PlayBonusMultiplierSfx()
	{
		PlaySfx(gameAudioAssets.bonusLong1Clip);
	}
	
	public void PlayBonusTicketSfx()
	{
		PlaySfx(gameAudioAssets.bonusLong2Clip);
	}
	
	public void PlayBonusBallSfx()
	{
		PlaySfx(gameAudioAssets.bonusLong3Clip);
	}
	
	public void ExitBackend()
	{
		audioSource.Stop();
	}
	
	private void PlayScoreSfx(int score)
	{
		switch(score)
		{
			case 10: PlaySfx(gameAudioAssets.score10Clip); break;
			case 20: PlaySfx(gameAudioAssets.score20Clip); break;
			case 30: PlaySfx(gameAudioAssets.score30Clip); break;
			case 40: PlaySfx(gameAudioAssets.score40Clip); break;
			case 50: PlaySfx(gameAudioAssets.score50Clip); break;
			case 100: PlaySfx(gameAudioAssets.score100Clip); break;
		}
	}
	
	private void PlaySfx(AudioClip clip)
	{
		if(GameFlow.IsAudioEnabled())
		{
			audioSource.PlayOneShot(clip);
		}
	}
}

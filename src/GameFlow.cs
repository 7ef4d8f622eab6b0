/*
 * Bootstraps the front end and offers static helpers that other scripts call. Awake caches the
 * LoadManager on the same object and adds an AudioSource, and Start then asks that LoadManager for
 * the main menu, so LoadManager must sit beside GameFlow. Each frame, Update sends a pending score
 * tweet once Twitter is authorized. OnGUI draws the download question while the saved
 * "Downloading" value is 1.
 */
using UnityEngine;

/// <summary>
/// Sits on GameEngine and starts the game. Holds the screen scaling helpers (layout is authored for
/// 640x960), the audio flag, the select sound, the delayed tweet and the download question.
/// </summary>
public class GameFlow : MonoBehaviour
{
	public static bool isFirstBoot = true;
	public static bool sendDelayedTweet;
	
	public Rect wavesBannerPos;
	public Texture2D wavesBannerImage;
	public AudioClip selectClip;
	
	private LoadManager loadManager;
	private AudioSource audioSource;
	
	private void Awake()
	{
		loadManager = (LoadManager)GetComponent(typeof(LoadManager));
		audioSource = gameObject.AddComponent<AudioSource>();
	}
	
	private void Start()
	{
		loadManager.LoadFE(GAME_STATE.MAIN_MENU, true);
	}
	
	private void Update()
	{
		if(sendDelayedTweet && Twitter.IsAuthorized())
		{
			Twitter.SendTwitter(GetTweetText());
			// The flag is cleared only after sending. A tweet requested before login therefore
			// stays pending until Twitter.IsAuthorized returns true.
			sendDelayedTweet = false;
		}
	}
	
	private void OnGUI()
	{
		// AssetBundleManager.Download waits while "Downloading" is 1: 0 downloads, 2 skips.
		if(PlayerPrefs.GetInt("Downloading") == 1)
		{
			GUI.Label(GetScaledRect(new Rect(120, 380, 400, 80)), "New content is available. Download it now?");
			if(GUI.Button(GetScaledRect(new Rect(120, 480, 180, 80)), "Yes"))
			{
				PlayerPrefs.SetInt("Downloading", 0);
			}
			if(GUI.Button(GetScaledRect(new Rect(340, 480, 180, 80)), "No"))
			{
				PlayerPrefs.SetInt("Downloading", 2);
			}
		}
	}
	
	public static string GetTweetText()
	{
		return "Can you beat my score of " + ScoreManager.GetScore().ToString("N0") + " points in #BallHop Bowling? Get it FREE for you iPhone/iPod Touch/iPad and Facebook. http://game.example/get";
	}
	
	public static float GetGuiXScale()
	{
		// This is the width ratio against the 640-wide layout. GetScaledRect applies it to both
		// axes, so rects keep their aspect. For example, on a 320-wide screen (0.5) the rect
		// 120,380,400,80 becomes 60,190,200,40.
		return Screen.width / 640f;
	}
	
	public static Rect GetScaledRect(Rect rect)
	{
		float scale = GetGuiXScale();
		return new Rect(rect.x * scale, rect.y * scale, rect.width * scale, rect.height * scale);
	}
	
	public static Rect GetScaledBackgroundRect(Rect rect)
	{
		float xScale = GetGuiXScale();
		// Height is scaled separately here, so a background fills a screen whose aspect differs
		// from 640x960.
		float yScale = Screen.height / 960f;
		return new Rect(rect.x * xScale, rect.y * yScale, rect.width * xScale, rect.height * yScale);
	}
	
	public static bool Is320x480()
	{
		// Aspect ratios are compared within 0.01, so any 2:3 resolution, such as 640x960, also
		// matches.
		return Mathf.Abs((float)Screen.width / Screen.height - 320f / 480f) < 0.01f;
	}
	
	public static bool Is480x854()
	{
		return Mathf.Abs((float)Screen.width / Screen.height - 480f / 854f) < 0.01f;
	}
	
	public static bool IsAudioEnabled()
	{
		// A key that was never set reads 0, so audio is on by default.
		return PlayerPrefs.GetInt("AudioDisabled") == 0;
	}
	
	public static void EnableAudio(bool enable)
	{
		PlayerPrefs.SetInt("AudioDisabled", enable ? 0 : 1);
	}
	
	public static bool IsOnlineConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	
	public bool IsWebBuild()
	{
		return Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
	}
	
	public void PlaySelectSfx()
	{
		if(IsAudioEnabled())
		{
			audioSource.PlayOneShot(selectClip);
		}
	}
	
	public void ReloadGame()
	{
		StartCoroutine(LoadManager.ReloadGame());
	}
	
	public Rect GetWavesBannerPos()
	{
		return GetScaledRect(wavesBannerPos);
	}
	
	public Texture2D GetWavesBannerImage()
	{
		return wavesBannerImage;
	}
	
	public static void OpenWavesLink()
	{
		Application.OpenURL("http://ads.example.com/waves");
	}
}

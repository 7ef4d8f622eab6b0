/*
 * Draws a full-screen loading overlay through OnGUI while the shared game state is LOAD or
 * LOAD_DOWNLOAD, scaling each rect through GameFlow. A row of dots and an arrow is animated by a
 * static index that Update advances once per cycleTime. Static state lets the static Reset restart
 * the animation whenever a load begins.
 */
using UnityEngine;

public class LoadingAnimation : MonoBehaviour
{
	public float cycleTime;

	public Texture2D backgroundImage;
	private Rect backgroundPos;

	public Texture2D gradientImage;
	public Rect gradientPos;

	public Texture2D loadingImage;
	public Rect loadingPos;

	public Texture2D deviceImage;
	public Rect devicePos;

	public Texture2D logoImage;
	public Rect logoPos;

	public Texture2D downImage;
	public Rect loadingPos2;
	public Rect downPos;
	public Rect ipadLoadingPos2;
	public Rect ipadDownPos;
	public Texture2D dotImage;
	public Rect[] dotPos;
	public Texture2D dotArrowImage;
	public Rect dotArrowPos;

	private static int index = 0;
	private static float myTime = 0;
	/// <summary>
	/// Static copy of cycleTime, set in Awake, so the static Reset can rearm the timer; it stays 0
	/// until an instance wakes.
	/// </summary>
	private static float cycle;

	private void Awake()
	{
		backgroundPos = new Rect(0, 0, Screen.width, Screen.height);
		cycle = cycleTime;
		index = 0;
	}

	private void Start()
	{
		myTime = Time.time + cycleTime;
	}
	
	private void OnGUI()
	{
		GAME_STATE gameState = GameStateManager.GetGameState();
		if(gameState == GAME_STATE.LOAD || gameState == GAME_STATE.LOAD_DOWNLOAD)
		{
			GUI.DrawTexture(backgroundPos, backgroundImage);

			GUI.DrawTexture(GameFlow.GetScaledBackgroundRect(gradientPos), gradientImage);

			if(gameState == GAME_STATE.LOAD)
			{
				GUI.DrawTexture(GetLoadingPos(), loadingImage);
			}
			else if(gameState == GAME_STATE.LOAD_DOWNLOAD)
			{
				GUI.DrawTexture(GetDownPos(), downImage);
				GUI.DrawTexture(GetLoadingPos2(), loadingImage);
			}
			
			GUI.DrawTexture(GetDevicePos(), deviceImage);
			GUI.DrawTexture(GetLogoPos(), logoImage);

			Color temp = GUI.color;
			temp.a = 0.5f;
			
			// GUI.color is dimmed at the dot matching index and not restored, so that dot, every
			// later dot and the arrow draw at half alpha.
			for(int i=0; i<dotPos.Length; i++)
			{
				if(index == i)
				{
					GUI.color = temp;
				}
				GUI.DrawTexture(GameFlow.GetScaledRect(dotPos[i]), dotImage);
			}

			// Only when index equals the dot count is the arrow alone dimmed.
			if(index == dotPos.Length)
			{
				GUI.color = temp;
			}
			
			GUI.DrawTexture(GetDotArrowPos(), dotArrowImage);
		}
	}

	private void Update()
	{
		if(myTime < Time.time)
		{
			index++;
			
			// Index runs from 0 to Length+1 before wrapping. With 3 dots it goes 0,1,2,3,4,0,
			// where 3 dims only the arrow and 4 dims nothing.
			if(index > dotPos.Length+1)
			{
				index = 0;
			}
				
			myTime = Time.time + cycleTime;
		}
	}

	private Rect GetLoadingPos()
	{
		return GameFlow.GetScaledRect(loadingPos);
	}

	private Rect GetLoadingPos2()
	{
		// A GUI x-scale above 1 selects the alternate ipad rect.
		if(GameFlow.GetGuiXScale() > 1)
		{
			return GameFlow.GetScaledRect(ipadLoadingPos2);
		}
		else
		{
			return GameFlow.GetScaledRect(loadingPos2);
		}
	}

	private Rect GetDownPos()
	{
		if(GameFlow.GetGuiXScale() > 1)
		{
			return GameFlow.GetScaledRect(ipadDownPos);
		}
		else
		{
			return GameFlow.GetScaledRect(downPos);
		}
	}

	private Rect GetDevicePos()
	{
		return GameFlow.GetScaledRect(devicePos);
	}

	private Rect GetLogoPos()
	{
		return GameFlow.GetScaledRect(logoPos);
	}

	private Rect GetDotArrowPos()
	{
		return GameFlow.GetScaledRect(dotArrowPos);
	}

	public static void Reset()
	{
		index = 0;
		myTime = Time.time + cycle;
	}
}

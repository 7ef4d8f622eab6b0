using UnityEngine;
using System.Collections;

/// <summary>
/// Web builds only: hands a finished game's score to the page that hosts the player.
/// </summary>
public class Leaderboards : MonoBehaviour
{
	public IEnumerator AddScore(int score)
	{
		Application.ExternalCall("AddScore", score);
		yield break;
	}
}

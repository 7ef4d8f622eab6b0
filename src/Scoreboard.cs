using UnityEngine;

/// <summary>
/// Sits on Game/Scoreboard and shows the score and the multiplier in its "Score" and "Multiplier"
/// GUIText children.
/// </summary>
public class Scoreboard : MonoBehaviour
{
	private GUIText scoreText;
	private GUIText multiplierText;
	
	private void Awake()
	{
		scoreText = (GUIText)transform.Find("Score").GetComponent(typeof(GUIText));
		multiplierText = (GUIText)transform.Find("Multiplier").GetComponent(typeof(GUIText));
	}
	
	private void Start()
	{
		SetScore();
	}
	
	public void SetScore()
	{
		scoreText.text = ScoreManager.GetScore().ToString("N0");
		multiplierText.text = "x" + ScoreManager.GetMultiplier();
	}
}

using UnityEngine;

/// <summary>
/// Sits on each hole's trigger under Table. index is the hole's entry in BonusManager.pos; the
/// gutter that takes misses has score 0 and index -1.
/// </summary>
public class Hole : MonoBehaviour
{
	public int index;
	public int score;
	
	private Table table;
	
	private void Awake()
	{
		table = (Table)GameObject.Find("Table").GetComponent(typeof(Table));
	}
	
	private void OnTriggerEnter(Collider other)
	{
		Ball ball = (Ball)other.GetComponent(typeof(Ball));
		if(ball != null)
		{
			table.BallInHole(ball, index, score);
		}
	}
}

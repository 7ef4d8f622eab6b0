// Stand-in for the PackedSprite component of the sprite library: it draws nothing, it keeps the
// colour it is given and the animation it was last asked to play.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public Color color = Color.white;
	public int playingAnim = -1;
	
	public void SetColor(Color c)
	{
		color = c;
	}
	
	public void PlayAnim(int index)
	{
		playingAnim = index;
	}
}

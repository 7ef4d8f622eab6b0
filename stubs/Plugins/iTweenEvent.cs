// Stand-in for the iTweenEvent component of the iTween animation library: it animates nothing,
// it only waits the tween's time in game time and then sends its onComplete message.
using System;
using System.Collections;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public string tweenName = "";
	public float time;
	public string onComplete = "";
	public GameObject onCompleteTarget;
	
	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		Component[] tweens = obj.GetComponents(typeof(iTweenEvent));
		foreach(Component tween in tweens)
		{
			if(((iTweenEvent)tween).tweenName == name)
			{
				return (iTweenEvent)tween;
			}
		}
		throw new ArgumentException("No tween with the name '" + name + "' could be found on the GameObject named '" + obj.name + "'");
	}
	
	public void Play()
	{
		StartCoroutine(Run());
	}
	
	private IEnumerator Run()
	{
		yield return new WaitForSeconds(time);
		if(!string.IsNullOrEmpty(onComplete))
		{
			GameObject target = onCompleteTarget != null ? onCompleteTarget : gameObject;
			target.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}
}

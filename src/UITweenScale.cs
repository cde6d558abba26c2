using UnityEngine;

/// <summary>
/// Tweens local scale with LeanTween.scale, and Awake hands Begin to Play.
/// </summary>
public class UITweenScale : UITween<Vector3>
{
	public static LTDescr Begin( GameObject go, Vector3 to, float time )
	{
		return LeanTween.scale(go,to,time);
	}
	
	void Awake()
	{
		Play( Begin );
	}
}

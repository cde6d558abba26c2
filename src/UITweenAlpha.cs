/*
 * Tweens the RectTransform's alpha through LeanTween, and Awake hands Begin to Play.
 */
using UnityEngine;

public class UITweenAlpha : UITween<float>
{
	public static LTDescr Begin( GameObject go, float to, float time )
	{
		return LeanTween.alpha(go.GetComponent<RectTransform>(),to,time);
	}
	
	void Awake()
	{
		Play( Begin );
	}
}

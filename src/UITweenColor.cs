/*
 * Tweens the RectTransform's colour through LeanTween.color, and Awake hands Begin to Play.
 */
using UnityEngine;

public class UITweenColor : UITween<Color>
{
	public static LTDescr Begin( GameObject go, Color to, float time )
	{
		return LeanTween.color(go.GetComponent<RectTransform>(),to,time);
	}

	void Awake()
	{
		Play( Begin );
	}
}

/*
 * Tweens text alpha under the RectTransform with LeanTween.alphaText, and Awake hands Begin to
 * Play.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITweenAlphaText : UITween<float>
{
	public static LTDescr Begin( GameObject go, float  to, float time )
	{
		return LeanTween.alphaText(go.GetComponent<RectTransform>(),to,time);
	}
	
	void Awake()
	{
		Play( Begin );
	}
}

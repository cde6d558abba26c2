/*
 * Tweens alpha on the CanvasGroup obtained through MyUtil.GetComponentEnsured, and Awake hands
 * Begin to Play.
 */
using UnityEngine;

public class UITweenAlphaCanvas : UITween<float>
{
	public static LTDescr Begin( GameObject go, float to, float time )
	{
		return LeanTween.alphaCanvas(MyUtil.GetComponentEnsured<CanvasGroup>(go),to,time);
	}
	
	void Awake()
	{
		Play( Begin );
	}
}

/*
 * Moves the object to a local position with LeanTween; Awake starts the tween only when
 * m_blPlayOnEnable is true.
 */
using UnityEngine;

public class UITweenPosition : UITween<Vector3>
{
	public bool	m_blPlayOnEnable = true;

	public static LTDescr Begin( GameObject go, Vector3 to, float time )
	{
		return LeanTween.moveLocal(go,to,time);
	}

	void Awake()
	{
		if( m_blPlayOnEnable )
		{
			Play( Begin );
		}
	}
}

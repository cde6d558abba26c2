using System;
using UnityEngine;

/// <summary>
/// Base of the UI tweens: starts a tween of the GameObject toward to over time.
/// </summary>
public class UITween<T> : MonoBehaviour
{
	public T		to;
	public float	time;

	protected void Play( Func<GameObject, T, float, LTDescr> begin )
	{
		begin( gameObject, to, time );
	}
}

// Stand-in for LeanTween: the tweens the UITween* components start, moved linearly each frame by a runner on its own GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LeanTween's LTDescr has chained setters such as setEase and setOnComplete. This stub holds only
/// the target, duration, elapsed time and the step to apply.
/// </summary>
public class LTDescr
{
	internal UnityEngine.Object target;
	internal float time, passed;
	internal Action<float> apply;
}

public static class LeanTween
{
	class Runner : MonoBehaviour
	{
		internal readonly List<LTDescr> tweens = new List<LTDescr>();

		void Update()
		{
			foreach( LTDescr d in tweens.ToArray() )
			{
				if( d.target == null ) { tweens.Remove( d ); continue; }
				d.passed += Time.deltaTime;
				float ratio = d.time > 0 ? Mathf.Min( d.passed / d.time, 1f ) : 1f;
				d.apply( ratio );
				if( ratio >= 1f ) tweens.Remove( d );
			}
		}
	}

	static Runner runner;

	static LTDescr Add( UnityEngine.Object target, float time, Action<float> apply )
	{
		if( runner == null )
			runner = new GameObject( "~LeanTween" ).AddComponent<Runner>();
		LTDescr d = new LTDescr { target = target, time = time, apply = apply };
		runner.tweens.Add( d );
		return d;
	}

	/// <summary>
	/// Every tween here moves linearly, whereas LeanTween lets setEase pick a curve.
	/// </summary>
	static float L( float a, float b, float r ) { return a * ( 1f - r ) + b * r; }
	static Vector3 L( Vector3 a, Vector3 b, float r ) { return new Vector3( L( a.x, b.x, r ), L( a.y, b.y, r ), L( a.z, b.z, r ) ); }
	static Color A( Color c, float a ) { return new Color( c.r, c.g, c.b, a ); }

	public static LTDescr scale( GameObject go, Vector3 to, float time )
	{
		Transform t = go.transform; Vector3 from = t.localScale;
		return Add( go, time, r => t.localScale = L( from, to, r ) );
	}

	public static LTDescr moveLocal( GameObject go, Vector3 to, float time )
	{
		Transform t = go.transform; Vector3 from = t.localPosition;
		return Add( go, time, r => t.localPosition = L( from, to, r ) );
	}

	public static LTDescr rotateAroundLocal( GameObject go, Vector3 axis, float add, float time )
	{
		Transform t = go.transform; Quaternion from = t.localRotation;
		return Add( go, time, r => t.localRotation = from * Quaternion.AngleAxis( add * r, axis ) );
	}

	public static LTDescr color( RectTransform rt, Color to, float time )
	{
		Graphic g = rt.GetComponent<Graphic>(); Color from = g.color;
		return Add( g, time, r => g.color = new Color( L( from.r, to.r, r ), L( from.g, to.g, r ), L( from.b, to.b, r ), L( from.a, to.a, r ) ) );
	}

	public static LTDescr alpha( RectTransform rt, float to, float time )
	{
		Graphic g = rt.GetComponent<Graphic>(); float from = g.color.a;
		return Add( g, time, r => g.color = A( g.color, L( from, to, r ) ) );
	}

	public static LTDescr alphaText( RectTransform rt, float to, float time )
	{
		Text text = rt.GetComponent<Text>(); float from = text.color.a;
		return Add( text, time, r => text.color = A( text.color, L( from, to, r ) ) );
	}

	public static LTDescr alphaCanvas( CanvasGroup group, float to, float time )
	{
		float from = group.alpha;
		return Add( group, time, r => group.alpha = L( from, to, r ) );
	}
}

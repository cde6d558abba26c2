using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenTests
{
	public TweenTests() { Engine.Reset(); Time.deltaTime = 0.25f; }

	// Adds T (to, time 1s, then set) to an object set up by prep, wakes it; returns read() at half time and at the end.
	static (V half, V end) Run<T, V>( V to, Func<GameObject, V> read, Action<GameObject> prep = null, Action<T> set = null ) where T : UITween<V>
	{
		var go = new GameObject( "t", typeof( RectTransform ) );
		go.SetActive( false );
		prep?.Invoke( go );
		var tween = go.AddComponent<T>();
		tween.to = to; tween.time = 1f; set?.Invoke( tween );
		go.SetActive( true );
		Engine.RunFrame(); Engine.RunFrame();
		var half = read( go );
		Engine.RunFrame(); Engine.RunFrame(); Engine.RunFrame();
		return ( half, read( go ) );
	}

	[Fact]
	public void TransformTweensMoveFromCurrentToTarget()
	{
		var pos = Run<UITweenPosition, Vector3>( new Vector3( 20, 40, 0 ), g => g.transform.localPosition, g => g.transform.localPosition = new Vector3( 10, 0, 0 ) );
		Assert.Equal( ( new Vector3( 15, 20, 0 ), new Vector3( 20, 40, 0 ) ), pos );
		var scale = Run<UITweenScale, Vector3>( new Vector3( 3, 3, 1 ), g => g.transform.localScale );
		Assert.Equal( ( new Vector3( 2, 2, 1 ), new Vector3( 3, 3, 1 ) ), scale );
		var rot = Run<UITweenRotate, Vector3>( new Vector3( 0, 0, 90 ), g => g.transform.localRotation.eulerAngles );
		Assert.Equal( 45f, rot.half.z, 3 );
		Assert.Equal( 90f, rot.end.z, 3 );
		var both = Run<UITweenRotate, Vector3>( new Vector3( 30, 40, 0 ), g => g.transform.localRotation.eulerAngles ).end;
		Assert.Equal( ( 30f, 40f, 0f ), ( MathF.Round( both.x, 3 ), MathF.Round( both.y, 3 ), MathF.Round( both.z, 3 ) ) );
	}

	[Fact]
	public void GraphicTweensMoveColourAndAlpha()
	{
		var color = Run<UITweenColor, Color>( new Color( 1, 0, 0, 0.5f ), g => g.GetComponent<Image>().color, g => g.AddComponent<Image>() );
		Assert.Equal( ( new Color( 1, 0.5f, 0.5f, 0.75f ), new Color( 1, 0, 0, 0.5f ) ), color );
		Assert.Equal( ( 0.5f, 0f ), Run<UITweenAlpha, float>( 0f, g => g.GetComponent<Image>().color.a, g => g.AddComponent<Image>() ) );
		Assert.Equal( ( 0.625f, 0.25f ), Run<UITweenAlphaText, float>( 0.25f, g => g.GetComponent<Text>().color.a, g => g.AddComponent<Text>() ) );
		Assert.Equal( ( 0.5f, 0f ), Run<UITweenAlphaCanvas, float>( 0f, g => g.GetComponent<CanvasGroup>().alpha ) );
	}

	[Fact]
	public void PositionWithoutPlayOnEnableStartsNothing()
	{
		var pos = Run<UITweenPosition, Vector3>( Vector3.one, g => g.transform.localPosition, null, t => t.m_blPlayOnEnable = false );
		Assert.Equal( ( Vector3.zero, Vector3.zero ), pos );
	}
}

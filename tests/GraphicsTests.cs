/*
 * Checks the UI graphics components by the meshes they build and the settings they apply. `Ui<T>`
 * makes a sized `RectTransform` object under a shared Canvas and adds the component. Each test
 * then steps a frame, or changes a property, and compares mesh colours, vertices, uvs and
 * triangles, or the canvas, sorting and sibling order that result. The Black and White constants
 * are the endpoints that the gradient cases compare against.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GraphicsTests
{
	readonly Transform canvas;
	static readonly Color32 Black = new Color32( 0, 0, 0, 255 ), White = new Color32( 255, 255, 255, 255 );

	public GraphicsTests()
	{
		Engine.Reset();
		canvas = new GameObject( "Canvas", typeof( RectTransform ), typeof( Canvas ) ).transform;
	}

	/// <summary>
	/// The object is named after the component type. `SetParent(..., false)` keeps its local
	/// layout, and `sizeDelta` sets its width and height, 100×50 by default.
	/// </summary>
	T Ui<T>( float w = 100, float h = 50, Transform parent = null ) where T : Component
	{
		var go = new GameObject( typeof( T ).Name, typeof( RectTransform ) );
		go.transform.SetParent( parent ?? canvas, false );
		( (RectTransform)go.transform ).sizeDelta = new Vector2( w, h );
		return go.AddComponent<T>();
	}

	[Fact]
	public void GradientColoursImageAndTextMeshes()
	{
		var image = Ui<Image>();
		var gradient = image.gameObject.AddComponent<Gradient>();
		Engine.RunFrame();
		// quad corners: bottom-left, top-left, top-right, bottom-right
		Assert.Equal( new[] { Black, White, White, Black }, image.mesh.colors32 );
		gradient.Offset = 0.5f;
		// Changing `Offset` rebuilds the mesh without a frame. At 0.5 the top corners come out as
		// grey 127, halfway from black to white.
		Assert.Equal( new[] { Black, new Color32( 127, 127, 127, 255 ), new Color32( 127, 127, 127, 255 ), Black }, image.mesh.colors32 );
		gradient.enabled = false;
		// When disabled, the colours fall back to the image's own white.
		Assert.Equal( new[] { White, White, White, White }, image.mesh.colors32 );

		var text = Ui<Text>();
		text.text = "Hi";
		text.gameObject.AddComponent<Gradient>().GradientType = Gradient.Type.Horizontal;
		Engine.RunFrame();
		// A horizontal gradient makes the left corners black and the right corners white.
		Assert.Equal( new[] { Black, Black, White, White }, text.mesh.colors32 );
	}

	[Fact]
	public void PolygonImageUsesTheSpritePolygonAndLeavesAQuadAlone()
	{
		var image = Ui<Image>( 200, 100 );
		image.gameObject.AddComponent<PolygonImage>();
		var sprite = Sprite.Create( null, new Rect( 0, 0, 100, 100 ), new Vector2( 0.5f, 0.5f ) );
		sprite.OverrideGeometry( new[] { new Vector2( 0, 0 ), new Vector2( 100, 0 ), new Vector2( 50, 100 ) }, new ushort[] { 0, 1, 2 } );
		image.sprite = sprite;
		Engine.RunFrame();
		var mesh = image.mesh;
		// The sprite points are scaled from its 100×100 rect onto the 200×100 rect around the
		// centre pivot. (0,0) becomes (-100,-50), (100,0) becomes (100,-50) and (50,100) becomes
		// (0,50).
		Assert.Equal( new[] { new Vector3( -100, -50, 0 ), new Vector3( 100, -50, 0 ), new Vector3( 0, 50, 0 ) }, mesh.vertices );
		// The uvs are the sprite points divided by the sprite size, so (50,100) becomes (0.5, 1).
		Assert.Equal( new[] { new Vector2( 0, 0 ), new Vector2( 1, 0 ), new Vector2( 0.5f, 1 ) }, mesh.uv );
		Assert.Equal( new[] { 0, 1, 2 }, mesh.triangles );

		image.type = Image.Type.Sliced;
		// A sliced image builds 4 vertices, so the polygon is not used there.
		Assert.Equal( 4, image.mesh.vertexCount );
		image.type = Image.Type.Simple;
		image.sprite = new Sprite();
		// A sprite without override geometry gives the plain two-triangle quad.
		Assert.Equal( new[] { 0, 1, 2, 2, 3, 0 }, image.mesh.triangles );
	}

	[Fact]
	public void Empty4RaycastDrawsNothingButTakesRaycasts()
	{
		var empty = Ui<Empty4Raycast>();
		Engine.RunFrame();
		Assert.Equal( 0, empty.mesh.vertexCount );
		Assert.True( empty.raycastTarget );
	}

	[Fact]
	public void TileImageBuildsTheDiamond()
	{
		var tile = Ui<TileImage>();
		// The sprite covers the right half of a 200×100 texture, x from 100 to 200.
		tile.sprite = Sprite.Create( new Texture2D( 200, 100, TextureFormat.ARGB32, false ), new Rect( 100, 0, 100, 100 ), new Vector2( 0.5f, 0.5f ) );
		Engine.RunFrame();
		var mesh = tile.mesh;
		// The diamond's corners are the midpoints of the 100×50 rect's edges: top, left, bottom,
		// right.
		Assert.Equal( new[] { new Vector3( 0, 25, 0 ), new Vector3( -50, 0, 0 ), new Vector3( 0, -25, 0 ), new Vector3( 50, 0, 0 ) }, mesh.vertices );
		// the diamond uvs inside the sprite's half of the texture
		Assert.Equal( new[] { new Vector2( 0.75f, 1 ), new Vector2( 0.5f, 0.5f ), new Vector2( 0.75f, 0 ), new Vector2( 1, 0.5f ) }, mesh.uv );
		Assert.Equal( new[] { 0, 1, 2, 2, 3, 0 }, mesh.triangles );
	}

	[Fact]
	public void PivotImageTakesSpritePivotAndTurnsClicksOffOnZeroRed()
	{
		var image = Ui<PivotImage>();
		var sprite = Sprite.Create( null, new Rect( 0, 0, 100, 50 ), new Vector2( 0.25f, 0.5f ) );
		image.color = new Color( 0, 1, 1, 1 );
		image.sprite = sprite;
		Assert.Equal( new Vector2( 0.25f, 0.5f ), image.rectTransform.pivot );
		// With a red channel of 0, assigning the sprite turns raycasts off but keeps the colour.
		Assert.False( image.raycastTarget );
		Assert.Equal( new Color( 0, 1, 1, 1 ), image.color );

		image.color = Color.red;
		image.gameObject.SetActive( false );
		image.gameObject.SetActive( true );
		// With red set to 1, raycasts come back when the object is re-enabled.
		Assert.True( image.raycastTarget );
		Assert.Equal( Color.red, image.color );
		image.SetClick( false );
		image.sprite = sprite;
		// After `SetClick(false)`, reassigning the sprite turns raycasts off even though red is 1.
		Assert.False( image.raycastTarget );
	}

	[Fact]
	public void UIDepthSetsCanvasOrRendererOrder()
	{
		var ui = Ui<RectTransform>().gameObject;
		// The object is inactive while `UIDepth` is set up, so the order of 5 is in place when it
		// activates.
		ui.SetActive( false );
		ui.AddComponent<UIDepth>().order = 5;
		ui.SetActive( true );
		var added = ui.GetComponent<Canvas>();
		Assert.True( added.overrideSorting );
		// In UI mode a `Canvas` is added with override sorting and the given order.
		Assert.Equal( 5, added.sortingOrder );

		var scene = new GameObject( "scene" );
		scene.SetActive( false );
		var near = new GameObject( "near" ).AddComponent<Renderer>();
		var hidden = new GameObject( "hidden" ).AddComponent<Renderer>();
		near.transform.SetParent( scene.transform );
		hidden.transform.SetParent( near.transform );
		hidden.gameObject.SetActive( false );
		var depth = scene.AddComponent<UIDepth>();
		depth.isUI = false; depth.order = 3;
		scene.SetActive( true );
		// With `isUI` false, the active child renderer takes order 3 and the inactive one stays at
		// 0. No `Canvas` is added in this mode.
		Assert.Equal( new[] { 3, 0 }, new[] { near.sortingOrder, hidden.sortingOrder } );
		Assert.Null( scene.GetComponent<Canvas>() );
	}

	[Fact]
	public void LayerGroupMakesOrderedLayersAndSortGroupSortsThem()
	{
		var group = Ui<LayerGroup>( 300, 200 );
		var five = group.GetLayer( 5 );
		var one = group.GetLayer( 1 );
		var three = group.GetLayer( 3 );
		Assert.Same( three, group.GetLayer( 3 ) );
		// Layers are named Layer1, Layer3 and Layer5 and are kept in number order, whatever order
		// they were requested in.
		Assert.Equal( new[] { "Layer1", "Layer3", "Layer5" }, new[] { 0, 1, 2 }.Select( i => group.transform.GetChild( i ).name ) );
		// A layer fills the group's 300×200 rect centred on the pivot, so its rect starts at
		// (-150,-100).
		Assert.Equal( new Rect( -150, -100, 300, 200 ), five.rect );
		Assert.NotNull( one.GetComponent<SortGroup>() );

		var children = new List<Transform>();
		foreach( float y in new[] { 0f, 10f, 5f } )
		{
			var child = Ui<Image>( 10, 10, one ).transform;
			child.localPosition = new Vector3( 0, y, 0 );
			children.Add( child );
		}
		Engine.RunFrame();
		// Sorting puts a higher y earlier. The children at y 0, 10 and 5 end up at sibling indices
		// 2, 0 and 1.
		Assert.Equal( new[] { 2, 0, 1 }, children.Select( c => c.GetSiblingIndex() ) );
	}

	[Fact]
	public void EventBehaviourRunsRegisteredHandlers()
	{
		var log = new List<string>();
		var go = new GameObject( "events" );
		// Added while inactive, so `Awake` and `OnEnable` only run once the handlers are in place.
		go.SetActive( false );
		var events = go.AddComponent<EventBehaviour>();
		foreach( var name in new[] { "Awake", "OnEnable", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" } )
			events.RegisterEvent( name, () => log.Add( name ) );
		// `Start` is registered with a null handler, and the run still completes without it.
		events.RegisterEvent( "Start", null );
		go.SetActive( true );
		Engine.RunFrame();
		Object.DestroyImmediate( go );
		// The handlers run in lifecycle order, ending with disable and destroy from
		// `DestroyImmediate`.
		Assert.Equal( new[] { "Awake", "OnEnable", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" }, log );
	}
}

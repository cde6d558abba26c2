/*
 * Tests how parts of a UI figure move their pieces out into shared nodes under a group and back
 * again. The constructor builds Canvas/girl with two parts, shoes and cloth, and gives each a
 * `DetachUI`. It gives girl a `DetachUIGroup` and runs one frame so both parts join the group. The
 * tests check the node tree that joining grows, batched detaching over later frames, the combine
 * step that restores the pieces, and a part destroyed mid-batch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DetachUITests
{
	Transform girl, shoes, cloth;
	DetachUIGroup group;

	// Canvas/girl (group) with parts shoes and cloth, pieces nested two levels; a frame lets the parts join.
	public DetachUITests()
	{
		Engine.Reset(); Time.deltaTime = 0.05f;
		girl = P( new GameObject( "Canvas", typeof( RectTransform ) ).transform, "girl" );
		group = girl.gameObject.AddComponent<DetachUIGroup>();
		// The frame counts in the batch tests below depend on this per-batch value.
		group.onceDetachCount = 1;
		foreach( var p in new[] { "shoes/back", "shoes/front/lace", "cloth/back", "cloth/belt", "cloth/front/lace", "cloth/front/collar" } )
			P( girl, p );
		shoes = girl.Find( "shoes" ); cloth = girl.Find( "cloth" );
		shoes.gameObject.AddComponent<DetachUI>(); cloth.gameObject.AddComponent<DetachUI>();
		// The belt is offset so that the combine test can check that its local position comes
		// back.
		cloth.Find( "belt" ).localPosition = new Vector3( 10, 20, 0 );
		Engine.RunFrame();
	}

	/// <summary>
	/// `P` walks a slash path, reusing a child found by name or creating a `RectTransform` child,
	/// and returns the deepest node. For example, "shoes/front/lace" reuses the shoes made by
	/// "shoes/back".
	/// </summary>
	static Transform P( Transform t, string path )
	{
		foreach( var n in path.Split( '/' ) )
		{
			var c = t.Find( n );
			if( c == null ) { c = new GameObject( n, typeof( RectTransform ) ).transform; c.SetParent( t, false ); }
			t = c;
		}
		return t;
	}

	static string Names( Transform t ) => string.Join( ",", Enumerable.Range( 0, t.childCount ).Select( i => t.GetChild( i ).name ) );
	static void Frames( int n ) { for( int i = 0; i < n; i++ ) Engine.RunFrame(); }

	[Fact]
	public void JoiningGrowsGroupNodesInOrderAndRecordsParents()
	{
		// Belt sits between back and front, matching cloth's order, even though shoes joined first
		// without a belt. The parts come before the group nodes.
		Assert.Equal( "shoes,cloth,back,belt,front", Names( girl ) );
		Assert.Equal( "lace,collar", Names( girl.Find( "front" ) ) );
		var node = cloth.GetComponent<DetachUI>().GetNode();
		Assert.Equal( new[] { "back", "belt", "front" }, node.detachName );
		// Each `detach` entry records as its `parent` the group node that its piece moves into.
		Assert.Same( girl.Find( "belt" ), node.detach[1].parent );
		Assert.Same( girl.Find( "front/collar" ), node.detach[2].detach.detach[1].parent );
		group.Init();
		Assert.Equal( "shoes,cloth,back,belt,front", Names( girl ) );

		var self = new DetachNode { tran = P( girl, "copy" ) };
		// `Dilatation` reports true when it grows `self` and false when nothing is left to add.
		// `CreateNewNodeTransform` makes the missing transforms under copy.
		Assert.True( DetachNode.Dilatation( self, node, DetachUIGroup.CreateNewNodeTransform ) );
		Assert.False( DetachNode.Dilatation( self, node, DetachUIGroup.CreateNewNodeTransform ) );
		Assert.Equal( "collar", Names( girl.Find( "copy/front" ) ).Split( ',' )[1] );
		// The group's first entry (back) grows a sub-node out of order: it is sorted too.
		P( girl, "hat/back/b" ); P( girl, "cap/back/a" ); P( girl, "cap/back/b" );
		girl.Find( "hat" ).gameObject.AddComponent<DetachUI>(); girl.Find( "cap" ).gameObject.AddComponent<DetachUI>();
		Engine.RunFrame();
		Assert.Equal( "a,b", Names( girl.Find( "back" ) ) );
		// Cleared, the group grows a new tree under itself again.
		group.Clear(); group.Init();
		// Two belts mean that the nodes from before `Clear` stay under girl next to the newly
		// grown ones.
		Assert.Equal( 2, Names( girl ).Split( ',' ).Count( n => n == "belt" ) );
	}

	[Fact]
	public void DetachRunsInBatchesAndCombinePutsBack()
	{
		group.DetachChildren();
		Frames( 3 );
		// After three frames only shoes' back has moved, and cloth still holds all 3 pieces. The
		// detaching is spread over frames.
		Assert.Equal( "back", Names( girl.Find( "back" ) ) );
		Assert.Equal( 3, cloth.childCount );
		Frames( 2 );
		// Once detaching finishes, the laces from both parts share the front/lace node.
		Assert.Equal( "lace,lace", Names( girl.Find( "front/lace" ) ) );
		Assert.Equal( "", Names( cloth ) );
		group.CombineChildren();
		Frames( 4 );
		Assert.Equal( "back,belt,front", Names( cloth ) );
		Assert.Equal( "lace,collar", Names( cloth.Find( "front" ) ) );
		Assert.Equal( "back,front", Names( shoes ) );
		Assert.Equal( "", Names( girl.Find( "front/lace" ) ) );
		// `CombineChildren` restores the pieces in order, emptying the shared nodes and keeping
		// the belt's offset.
		Assert.Equal( new Vector3( 10, 20, 0 ), cloth.Find( "belt" ).localPosition );
	}

	[Fact]
	public void PartDestroyedBeforeItsBatchIsSkipped()
	{
		group.DetachChildren();
		// Cloth is destroyed after `DetachChildren` is called but before its batch runs. Its batch
		// is then passed over without error, and only shoes' back arrives.
		Object.Destroy( cloth.gameObject );
		Frames( 5 );
		Assert.Equal( "back", Names( girl.Find( "back" ) ) );
		Assert.Equal( "", Names( girl.Find( "belt" ) ) );
	}
}

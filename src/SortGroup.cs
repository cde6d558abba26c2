using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps its children drawn back to front: the higher a child stands (larger y), the earlier it is drawn.
/// </summary>
public class SortGroup : MonoBehaviour
{
	void LateUpdate()
	{
		List<Transform>	children = new List<Transform>();
		for( int i = 0; i < transform.childCount; ++i )
			children.Add( transform.GetChild( i ) );
		// OrderByDescending keeps the order of children at the same height.
		children = children.OrderByDescending( child => child.localPosition.y ).ToList();
		for( int i = 0; i < children.Count; ++i )
			children[i].SetSiblingIndex( i );
	}
}

/*
 * Creates child RectTransforms on demand, one per integer layer index, each stretched to fill this
 * object and carrying a SortGroup. Children are cached by index and inserted so that sibling order
 * follows index order.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayerGroup : MonoBehaviour
{
	[HideInInspector]
	public string		prefix = "Layer";
	Dictionary<int, RectTransform>		layerDict = new Dictionary<int, RectTransform>();

	public RectTransform GetLayer( int index )
	{
		RectTransform	rectTransform;
		if( !layerDict.TryGetValue( index, out rectTransform ) )
		{
			GameObject  childGameObject = new GameObject( prefix + index );
			childGameObject.layer = gameObject.layer;
			childGameObject.AddComponent<SortGroup>();
			rectTransform = childGameObject.AddComponent< RectTransform >();
			MyUtil.SetParent( rectTransform, transform );
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.sizeDelta = Vector2.zero;
			rectTransform.SetSiblingIndex( GetSiblingIndex( index ) );
			layerDict[index] = rectTransform;
		}
		return rectTransform;
	}

	/// <summary>
	/// Counts the layers already created with a smaller index; with layers 0 and 5 present, a new
	/// layer 3 lands at sibling index 1.
	/// </summary>
	int GetSiblingIndex( int index )
	{
		int siblingIndex = 0;
		foreach( int layerIndex in layerDict.Keys )
		{
			if( layerIndex < index )
				siblingIndex += 1;
		}
		return siblingIndex;
	}
}

/*
 * Moves graphics under a numbered layer of a LayerGroup on another transform and back. SetParent
 * records each graphic's parent and sibling index in a static dictionary before moving it.
 * DetachParent restores and forgets that record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 把图形临时挂到别的节点的 LayerGroup 层里, 之后再放回原处
/// </summary>
public class NodeManager
{
    class Origin
    {
        public Transform parent;
        public int siblingIndex;
    }

    static Dictionary<Graphic, Origin> origins = new Dictionary<Graphic, Origin>();

    public static void SetParent(Graphic graphic, Transform parent, int layer, int index)
    {
        Origin origin = new Origin();
        origin.parent = graphic.transform.parent;
        origin.siblingIndex = graphic.transform.GetSiblingIndex();
        // Only one record exists per graphic, so DetachParent returns it to the parent it had at
        // the most recent SetParent.
        origins[graphic] = origin;

        LayerGroup layerGroup = parent.GetComponent<LayerGroup>();
        if (layerGroup == null)
        {
            layerGroup = parent.gameObject.AddComponent<LayerGroup>();
        }
        // The world position is kept when moving into the layer.
        graphic.transform.SetParent(layerGroup.GetLayer(layer), true);
        graphic.transform.SetSiblingIndex(index);
    }

    public static void DetachParent(Graphic graphic, bool worldPositionStays = true)
    {
        Origin origin;
        if (!origins.TryGetValue(graphic, out origin))
        {
            // A graphic that was never moved by SetParent is left alone.
            return;
        }
        origins.Remove(graphic);
        graphic.transform.SetParent(origin.parent, worldPositionStays);
        graphic.transform.SetSiblingIndex(origin.siblingIndex);
    }
}

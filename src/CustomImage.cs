using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

/// <summary>
/// Image whose mesh is uvArray and indexList: a vertex per uv, placed at that fraction of the rect.
/// </summary>
public class CustomImage : Image
{
    protected Vector2[] uvArray;
    protected List<int> indexList;

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        toFill.Clear();
        Rect rect = rectTransform.rect;
        Vector4 outer = overrideSprite == null ? Vector4.zero : DataUtility.GetOuterUV(overrideSprite);
        Color32 color32 = color;
        foreach (Vector2 uv in uvArray)
        {
            toFill.AddVert(new Vector3(rect.x + rect.width * uv.x, rect.y + rect.height * uv.y), color32,
                new Vector2(Mathf.Lerp(outer.x, outer.z, uv.x), Mathf.Lerp(outer.y, outer.w, uv.y)));
        }
        for (int i = 0; i + 2 < indexList.Count; i += 3)
        {
            toFill.AddTriangle(indexList[i], indexList[i + 1], indexList[i + 2]);
        }
    }
}

/*
 * Recolours a UI graphic's mesh with a two-colour gradient along its vertical or horizontal axis.
 * ModifyMesh first scans the vertex stream for the extent on the chosen axis, then rewrites each
 * vertex colour in the VertexHelper from its position within that extent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{

	[SerializeField]
	public Type GradientType;

	[SerializeField]
	private Color32 StartColor = Color.white;

	[SerializeField]
	private Color32 EndColor = Color.black;

	[SerializeField]
	[Range(-1.5f, 1.5f)]
	public float Offset=0;

	public  override void ModifyMesh (VertexHelper helper)
	{
		if (!IsActive ()  || helper.currentVertCount == 0) {
			return;
		}
		List<UIVertex> vertexList = new List<UIVertex> ();
		helper.GetUIVertexStream (vertexList);
		int count = vertexList.Count;

		switch (GradientType) {
		case Type.Vertical:

			// Both bounds start at the first vertex; topY ends as the smallest y and bottomY as
			// the largest, and the horizontal case does the same with left and right.
			float topY = vertexList [0].position.y;
			float bottomY = vertexList [0].position.y;

			float y = 0;
			for (int i=count-1;i>=1;i--) {
				y = vertexList [i].position.y;
				if (y > bottomY) {
					bottomY = y;
				} else if (y < topY) {
					topY = y;
				}
			}
			float height = 1f / (bottomY - topY);
			UIVertex vertex = new UIVertex ();
			for (int i = 0; i < helper.currentVertCount; i++) {
				helper.PopulateUIVertex (ref vertex, i);
				// Colour runs from EndColor at the lowest edge to StartColor at the highest;
				// Color32.Lerp clamps t, so with bounds -50..50 and Offset 0.2 a vertex at y=0
				// gets t=0.3.
				vertex.color = Color32.Lerp (EndColor, StartColor, (vertex.position.y - topY) * height-Offset);
				helper.SetUIVertex (vertex, i);
			}
			break;
				
		case Type.Horizontal:
			float left = vertexList [0].position.x;
			float right = vertexList [0].position.x;

			float x = 0;
			for (int i=count-1;i>=1;i--) {
				x = vertexList [i].position.x;
				if (x > right) {
					right = x;
				} else if (x < left) {
					left = x;
				}
			}
			float width = 1f / (right-left );
			UIVertex vertex2 = new UIVertex ();
			for (int i = 0; i < helper.currentVertCount; i++) {
				helper.PopulateUIVertex (ref vertex2, i);
				vertex2.color = Color32.Lerp (EndColor, StartColor, (vertex2.position.x - left) * width-Offset);
				helper.SetUIVertex (vertex2, i);
			}
			break;
		}
	}

	public enum Type
	{
		Vertical,
		Horizontal
	}
}

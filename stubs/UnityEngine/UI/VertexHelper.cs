// Stand-in for the Unity engine: VertexHelper, the vertices and triangles a Graphic builds before they go into a Mesh.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Verts.Count; } }

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            m_Verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            foreach (int i in indices) m_Indices.Add(start + i);
        }

        // One vertex per triangle corner, in triangle order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }

        /// <summary>
        /// Unity throws when the helper holds 65000 or more vertices and also fills further UV
        /// channels, normals and tangents; this stub takes any count and sets only positions,
        /// colors, first UVs and triangles.
        /// </summary>
        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            mesh.vertices = m_Verts.ConvertAll(v => v.position).ToArray();
            mesh.colors32 = m_Verts.ConvertAll(v => v.color).ToArray();
            mesh.uv = m_Verts.ConvertAll(v => v.uv0).ToArray();
            mesh.triangles = m_Indices.ToArray();
        }
    }
}

// Stand-in for the Unity engine: Graphic and MaskableGraphic, UI elements that build their mesh (OnPopulateMesh, then each BaseMeshEffect's ModifyMesh) into a mesh a caller can read.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static readonly VertexHelper s_VertexHelper = new VertexHelper();
        Color m_Color = Color.white;
        Mesh m_Mesh;

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        protected bool useLegacyMeshGeneration { get; set; }

        // Stand-in only (no rendering): the mesh the canvas would draw, built afresh on each read.
        public Mesh mesh
        {
            get
            {
                s_VertexHelper.Clear();
                OnPopulateMesh(s_VertexHelper);
                foreach (var effect in GetComponents<BaseMeshEffect>()) effect.ModifyMesh(s_VertexHelper);
                if (m_Mesh == null) m_Mesh = new Mesh();
                s_VertexHelper.FillMesh(m_Mesh);
                return m_Mesh;
            }
        }

        public virtual void SetAllDirty() { SetVerticesDirty(); }
        // Nothing to mark: the mesh is built afresh whenever it is read.
        public virtual void SetVerticesDirty() { }

        protected virtual void OnEnable() { SetAllDirty(); }

        // A quad over the rect, corners bottom-left, top-left, top-right, bottom-right.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}

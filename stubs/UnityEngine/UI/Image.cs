// Stand-in for the Unity engine: Image; every type builds the Simple mesh, a quad over the rect with the sprite's UVs.
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        /// <summary>
        /// Read-only and always the sprite here; Unity's overrideSprite can be set to show another
        /// sprite in its place.
        /// </summary>
        public Sprite overrideSprite { get { return m_Sprite; } }
        public Type type { get; set; }
        public float preferredWidth { get { return m_Sprite == null ? 0 : m_Sprite.rect.width; } }
        public float preferredHeight { get { return m_Sprite == null ? 0 : m_Sprite.rect.height; } }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Vector4 uv = m_Sprite == null ? Vector4.zero : DataUtility.GetOuterUV(m_Sprite);
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.x, uv.y));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.x, uv.w));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.z, uv.w));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.z, uv.y));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }
}

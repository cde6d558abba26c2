// Stand-in for the Unity engine: Text; no font is laid out, a text that is not empty gives the quad over its rect.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value; SetVerticesDirty(); } }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if (string.IsNullOrEmpty(m_Text)) vh.Clear();
            else base.OnPopulateMesh(vh);
        }
    }
}

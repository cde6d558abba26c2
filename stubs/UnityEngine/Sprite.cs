// Stand-in for the Unity engine: Sprite, a rect of a texture with its mesh (a quad unless OverrideGeometry gives a polygon), 100 pixels per unit.
namespace UnityEngine
{
    public class Sprite : Object
    {
        const float PixelsPerUnit = 100f;

        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public Texture2D texture { get; private set; }
        public Vector2[] vertices { get; private set; }
        public Vector2[] uv { get; private set; }
        public ushort[] triangles { get; private set; }
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / PixelsPerUnit;
                return new Bounds((Vector3)(size * 0.5f - pivot / PixelsPerUnit), size);
            }
        }

        // A blank sprite: 100 by 100 pixels, pivot in the middle, no texture.
        public Sprite() : this(null, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)) { }

        Sprite(Texture2D texture, Rect rect, Vector2 pivot)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            OverrideGeometry(new[] { new Vector2(0, 0), new Vector2(0, rect.height), new Vector2(rect.width, rect.height), new Vector2(rect.width, 0) },
                new ushort[] { 0, 1, 2, 2, 3, 0 });
        }

        // pivot is normalized (0..1 of the rect).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture, rect, pivot); }

        // vertices in pixels of the sprite's rect, from its bottom-left corner.
        public void OverrideGeometry(Vector2[] vertices, ushort[] triangles)
        {
            float w = texture == null ? rect.width : texture.width, h = texture == null ? rect.height : texture.height;
            float x = texture == null ? 0 : rect.x, y = texture == null ? 0 : rect.y;
            this.vertices = new Vector2[vertices.Length];
            uv = new Vector2[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                this.vertices[i] = (vertices[i] - pivot) / PixelsPerUnit;
                uv[i] = new Vector2((x + vertices[i].x) / w, (y + vertices[i].y) / h);
            }
            this.triangles = triangles;
        }
    }
}

// Stand-in for the Unity engine: DataUtility, the UV rect a sprite takes in its texture.
namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        // (xMin, yMin, xMax, yMax) in uv; a sprite without texture spans 0..1.
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            if (sprite.texture == null) return new Vector4(0, 0, 1, 1);
            Rect r = sprite.textureRect;
            float w = sprite.texture.width, h = sprite.texture.height;
            return new Vector4(r.xMin / w, r.yMin / h, r.xMax / w, r.yMax / h);
        }
    }
}

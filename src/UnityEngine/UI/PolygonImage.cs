/*
 * Replaces a Simple Image's quad with the sprite's own polygon mesh. Each sprite vertex is mapped
 * to a 0..1 fraction of the sprite bounds, then placed at that fraction inside the RectTransform's
 * local corners, keeping the sprite's UVs and triangle indices. Sprites with exactly six triangle
 * indices, and meshes that do not have four vertices, are left unchanged.
 */
namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/PolygonImage", 16)]
    [RequireComponent(typeof(Image))]
    public class PolygonImage : BaseMeshEffect
    {
        private RectTransform rectTransform;
        private Image image;
        protected PolygonImage() { }

        //每次都申请内存的话，会产生GC，影响性能
        private static Vector3[] fourCorners = new Vector3[4];
        /// <summary>
        /// This is a reused scratch struct; each Add copies its current values into the list.
        /// </summary>
        private static UIVertex vertice = new UIVertex();

        //自己指定多边形；创建多边形Mesh
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!this.isActiveAndEnabled)
                return;

            if (rectTransform == null) rectTransform = GetComponent<RectTransform>();
            if (image == null) image = GetComponent<Image>();
            if (image.type != Image.Type.Simple) return;

            Sprite sp = image.overrideSprite;
            if (sp == null) return;
            if (sp.triangles.Length == 6) return;//只有两个三角形（矩形）不处理
            if (vh.currentVertCount != 4) return;//顶点数不为4不处理

            rectTransform.GetLocalCorners(fourCorners);//sprite的顶点是自动生成在Mesh的peak的，所以是相对于Sprite的中心的坐标而不是RectTransform的坐标
            int vertexCount = sp.vertices.Length;
            System.Collections.Generic.List<UIVertex> vertices = new System.Collections.Generic.List<UIVertex>(vertexCount);
            //Sprite本身的原点（即纹理原点）并不是Sprite的中心，所以需要算出每个定点与Sprite的bounds中心的距离，
            //然后可以计算出一个百分比，比如本身定点坐标距中心是 -3.2，比如总长度是20，那么百分比就是-0.16,正数相反。
            //这个计算结果并不依赖于具体的尺寸，而是和图片资源相关，因此可以先取出来
            Vector2 boundsCenter = sp.bounds.center;
            //Sprite在尺寸不匹配的时候，会缩放，所以计算百分比的时候，需要将原始的图片（bounds）的大小纳入计算
            Vector2 boundsDist = new Vector2(1 / sp.bounds.size.x, 1 / sp.bounds.size.y);

            for (int i = 0; i < vertexCount; i++)
            {
                // With a bounds centre of 0 and a width of 20, a vertex at x -3.2 gives u = -0.16
                // + 0.5 = 0.34, so it sits 34% of the way from the bottom-left corner to the
                // top-right corner.
                float u = (sp.vertices[i].x - boundsCenter.x) * boundsDist.x + 0.5f;
                float v = (sp.vertices[i].y - boundsCenter.y) * boundsDist.y + 0.5f;
                vertice.position = new Vector2(Mathf.Lerp(fourCorners[0].x, fourCorners[2].x, u), Mathf.Lerp(fourCorners[0].y, fourCorners[2].y, v));
                vertice.color = image.color;
                vertice.uv0 = sp.uv[i];
                vertices.Add(vertice);
            }

            int triangleCount = sp.triangles.Length;
            System.Collections.Generic.List<int> triangleIndexes = new System.Collections.Generic.List<int>(triangleCount);
            for (int i = 0; i < triangleCount; i++)
            {
                triangleIndexes.Add(sp.triangles[i]);
            }
            // Clearing discards the original quad before the polygon stream is added; the sprite's
            // triangle indices stay valid because the vertex list keeps the order of sp.vertices.
            vh.Clear();
            vh.AddUIVertexStream(vertices, triangleIndexes);
        }
    }
}

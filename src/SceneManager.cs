/*
 * Holds the single active Scene, the UI root and the camera, and converts between screen, view
 * (camera-local) and world coordinates. Init must run before anything that reads root or camera,
 * and LoadScene before Display, Add or Remove. Display builds a view rectangle centred on the
 * camera and hands it to the scene. Add and Remove keep the scene's quad tree and shown objects in
 * step with that rectangle.
 */
using UnityEngine;


/// <summary>
/// 场景管理器 静态类, 同时只运行一个场景, 其他场景处于挂起状态
/// </summary>
public static class SceneManager
{
    /// <summary>
    /// 将场景居中后的缩放值
    /// 这与屏幕的缩放不同 scale = 2 时表示场景节点变大 屏幕缩放时表示显示区域变小
    /// </summary>
    public static float scale = 1;

    public static RectTransform root { get; private set; }

    public static Camera camera { get; private set; }

    public static Scene scene { get; private set; }

    public static float screenScale
    {
        get
        {
            // Screen pixels per root unit, e.g. screen height 1080 over root height 540 gives 2.
            return Screen.height / root.rect.height;
        }
    }

    /// <summary>
    /// 矩形显示区
    /// </summary>
    public static QuadTree.Quad displayQuad { get; private set; }

    public static void Init(RectTransform root, Camera camera)
    {
        SceneManager.root = root;
        SceneManager.camera = camera;
        SceneObjectPool.Init(root);
    }

    /// <summary>
    /// 加载一个场景
    /// </summary>
    /// <param name="name"></param>
    public static void LoadScene(string name)
    {
        scene = new Scene(name);
    }

    public static void UnloadScene()
    {
        scene.Clear();
        scene = null;
        SceneNodePool.Clear();
        SceneObjectPool.Clear();
        GameObjectSharePool.Clear();
        ResourceSharePool.Clear();
    }


    /// <summary>
    /// 显示 更新场景
    /// </summary>
    public static void Display()
    {
        Vector3 pos = currentViewPos;
        // Only a scale below 1 widens the area: scale 0.5 on an 800x600 root gives halfSize
        // 800x600; any scale of 1 or more keeps 400x300.
        Vector2 halfSize = new Vector2(root.rect.width, root.rect.height) * 0.5f / Mathf.Min(scale, 1);
        displayQuad = new QuadTree.Quad(pos.x - halfSize.x, pos.y - halfSize.y, pos.x + halfSize.x, pos.y + halfSize.y);
        scene.Display(displayQuad);
    }

    /// <summary>
    /// 添加一个场景节点
    /// </summary>
    /// <param name="sceneNode"></param>
    public static void Add(SceneNode sceneNode)
    {
        scene.AddQuadTree(sceneNode);
        QuadTree.Quad viewQuad = scene.GetViewQuad(sceneNode.quad);
        // A node is shown immediately only if it overlaps the rectangle from the last Display
        // call.
        if(displayQuad.Intersects(ref viewQuad))
            scene.AddObject(sceneNode);
    }


    public static void Remove(SceneNode sceneNode)
    {
        scene.RemoveObject(sceneNode);
        scene.RemoveQuadTree(sceneNode);
    }


    /// <summary>
    /// 获取摄像机的局部坐标
    /// </summary>
    public static Vector3 currentViewPos
    {
        get { return camera.transform.localPosition; }
        set { camera.transform.localPosition = value; }
    }

    /// <summary>
    /// 获取当前世界坐标
    /// </summary>
    /// <returns></returns>
    public static Vector3 GetCurrentWorldPos()
    {
        return scene.ViewToWorld(currentViewPos);
    }

    public static IntVector2 GetCurrentIndex()
    {
        return scene.GetIndex(GetCurrentWorldPos());
    }

    public static Vector3 ScreenToViewOffset(Vector2 screenPos)
    {
        // Screen (1080,540), screenScale 2, root 800x600, scale 2: (540,270)-(400,300)=(140,-30),
        // divided by 2 gives (70,-15) from the view centre.
        return (Vector3)((screenPos / screenScale - new Vector2(root.rect.width, root.rect.height) * 0.5f) / scale);
    }

    public static Vector3 ScreenToView(Vector2 screenPos)
    {
        return currentViewPos + ScreenToViewOffset(screenPos);
    }

    public static Vector3 ScreenToWorld(Vector2 screenPos)
    {
        return scene.ViewToWorld(ScreenToView(screenPos));
    }
}

/*
 * Hands the scene roots and camera to UIManager and SceneManager before starting Lua, so the main
 * script can use them while it loads, then drains the main HandlerQueue every frame.
 */
using UnityEngine;

/// <summary>
/// 入口：Unity 最先调用的 MonoBehaviour
/// </summary>
public class Main : MonoBehaviour
{
    public RectTransform uiRoot;
    public RectTransform sceneUIRoot;
    public RectTransform sceneRoot;
    public Camera sceneCamera;
    public string luaScript;

    void Awake()
    {
        UIManager.Init(uiRoot, sceneUIRoot);
        SceneManager.Init(sceneRoot, sceneCamera);
        LuaManager.Start(luaScript);
    }

    void Update()
    {
        HandlerQueue.main.Handle();
    }
}

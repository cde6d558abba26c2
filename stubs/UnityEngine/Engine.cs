// Stand-in for the Unity engine: the scene's object list and the frame loop. Engine.RunFrame() is the one stand-in-only
// call that runs a frame (the host's part); Engine.Reset() empties the scene.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        class Pending { public MonoBehaviour target; public string method; public float due; }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Pending> s_Invokes = new List<Pending>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();

        internal static void Add(GameObject go) { s_Objects.Add(go); }
        internal static void Remove(GameObject go) { s_Objects.Remove(go); }
        internal static GameObject[] Objects() { return s_Objects.ToArray(); }

        internal static void DestroyLater(Object obj, float due) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, due)); }

        internal static void AddInvoke(MonoBehaviour target, string method, float due)
        {
            s_Invokes.Add(new Pending { target = target, method = method, due = due });
        }
        internal static void CancelInvokes(MonoBehaviour target)
        {
            s_Invokes.RemoveAll(p => p.target == (object)target);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in s_Objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.m_Components)
                        if (c is MonoBehaviour mb && mb.m_Enabled) list.Add(mb);
            return list;
        }

        static void Call(List<MonoBehaviour> list, string message)
        {
            foreach (var mb in list)
                if (!mb.m_Destroyed && mb.isActiveAndEnabled && mb.m_Started) mb.CallMessage(message);
        }

        /// Runs one frame: Start for new behaviours, FixedUpdate, Update, due Invokes, LateUpdate, then due Destroys.
        public static void RunFrame()
        {
            Time.frameCount++;
            // Time advances by the set deltaTime each frame in this stub, not by measured real
            // time as in Unity.
            Time.time += Time.deltaTime;
            var list = Behaviours();
            foreach (var mb in list)
                if (!mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) { mb.m_Started = true; mb.CallMessage("Start"); }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame on its own fixed timestep.
            Call(list, "FixedUpdate");
            Call(list, "Update");
            foreach (var p in s_Invokes.ToArray())
            {
                if (p.due > Time.time + 1e-4f || !s_Invokes.Contains(p)) continue;
                s_Invokes.Remove(p);
                if (!p.target.m_Destroyed) p.target.CallMessage(p.method);
            }
            Call(list, "LateUpdate");
            foreach (var d in s_Destroys.ToArray())
                if (d.Value <= Time.time + 1e-4f) { s_Destroys.Remove(d); Object.DestroyImmediate(d.Key); }
        }

        /// Destroys every object at once and puts time, screen, application and resources back to their start.
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
                if (go.transform.parent == null) Object.DestroyImmediate(go);
            s_Objects.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0.02f;
            Screen.width = 1280;
            Screen.height = 720;
            Application.quitRequested = false;
            Resources.folder = null;
            Resources.ClearCache();
        }
    }
}

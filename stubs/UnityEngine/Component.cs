// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, whose messages are called by name as the engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        internal virtual void DestroyNow()
        {
            if (m_Destroyed) return;
            if (this is MonoBehaviour mb) mb.Teardown(m_GameObject.activeInHierarchy);
            m_Destroyed = true;
            m_GameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_GameObject.m_InScene && m_GameObject.activeInHierarchy && mb.m_Awake)
                    mb.CallMessage(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awake, m_Started;
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal void Activate()
        {
            if (!m_Awake) { m_Awake = true; CallMessage("Awake"); }
            if (m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy) CallMessage("OnEnable");
        }

        internal void Deactivate()
        {
            if (m_Enabled && m_Awake) CallMessage("OnDisable");
        }

        internal void Teardown(bool wasActive)
        {
            if (wasActive) Deactivate();
            if (m_Awake) CallMessage("OnDestroy");
            Engine.CancelInvokes(this);
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue((type, name), out var found)) return found;
                MethodInfo method = null;
                for (var t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == 0 && !m.IsAbstract) { method = m; break; }
                return s_Methods[(type, name)] = method;
            }
        }

        internal void CallMessage(string name)
        {
            var method = FindMessage(GetType(), name);
            // A name with no parameterless method is skipped silently here, whereas Unity logs an
            // error when an Invoke names a method it couldn't call.
            if (method == null) return;
            try { method.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, Time.time + time); }
    }
}

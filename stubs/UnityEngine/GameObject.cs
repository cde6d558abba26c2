// Stand-in for the Unity engine: GameObject, with its components, activity and the messages that activity sends.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_InScene;

        /// <summary>
        /// Any int is stored in this stub, whereas Unity accepts only layers 0 to 31 and reports an
        /// error otherwise.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components) AddComponent(type);
        }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Components.Add(new Transform { m_GameObject = this });
            if (inScene) Register();
        }

        internal void Register()
        {
            if (m_InScene) return;
            m_InScene = true;
            Engine.Add(this);
            foreach (var child in transform.m_Children) child.gameObject.Register();
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void MakeRectTransform()
        {
            var old = transform;
            if (old is RectTransform) return;
            var rect = new RectTransform { m_GameObject = this };
            rect.CopyLocal(old);
            rect.m_Children.AddRange(old.m_Children);
            foreach (var child in rect.m_Children) child.m_Parent = rect;
            if (old.m_Parent != null)
            {
                var siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rect;
                rect.m_Parent = old.m_Parent;
            }
            rect.localPosition = old.m_LocalPosition;
            old.m_Destroyed = true;
            m_Components[0] = rect;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t == typeof(RectTransform)) MakeRectTransform();
                    else if (t != null && GetComponent(t) == null) AddComponent(t);
            if (type == typeof(RectTransform)) { MakeRectTransform(); return transform; }
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.m_GameObject = this;
            m_Components.Add(comp);
            if (m_InScene && activeInHierarchy && comp is MonoBehaviour mb) mb.Activate();
            return comp;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }
        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }
        void Collect(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (var child in transform.m_Children) child.gameObject.Collect(type, includeInactive, list);
        }
        /// <summary>
        /// Inactive objects are searched too in this stub, whereas Unity's GetComponentInParent
        /// without includeInactive returns only components on active GameObjects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            var before = ActiveStates();
            m_Active = value;
            Notify(before);
        }

        public void SetActiveRecursively(bool state)
        {
            var before = ActiveStates();
            foreach (var t in GetComponentsInChildren<Transform>(true)) t.gameObject.m_Active = state;
            Notify(before);
        }

        internal Dictionary<GameObject, bool> ActiveStates()
        {
            var states = new Dictionary<GameObject, bool>();
            foreach (var t in GetComponentsInChildren<Transform>(true)) states[t.gameObject] = t.gameObject.activeInHierarchy;
            return states;
        }

        internal void Notify(Dictionary<GameObject, bool> before)
        {
            if (!m_InScene) return;
            foreach (var pair in before)
            {
                if (pair.Key.activeInHierarchy == pair.Value) continue;
                foreach (var c in pair.Key.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed)
                        if (pair.Value) mb.Deactivate(); else mb.Activate();
            }
        }

        internal void NotifyActivated()
        {
            foreach (var t in GetComponentsInChildren<Transform>(false))
                foreach (var c in t.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) mb.Activate();
        }

        internal void DestroyNow()
        {
            if (m_Destroyed) return;
            foreach (var child in transform.m_Children.ToArray()) child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb) mb.Teardown(wasActive);
            if (transform.m_Parent != null) transform.m_Parent.m_Children.Remove(transform);
            m_Destroyed = true;
            foreach (var c in m_Components) c.m_Destroyed = true;
            Engine.Remove(this);
        }
    }
}

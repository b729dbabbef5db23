// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform). Not the engine: a plain scene list with the
// lifecycle that the game's scripts rely on, played one frame at a time by EngineLoop.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal bool m_Destroyed;

        /// <summary>
        /// == is not overloaded in this stub, so a destroyed object still compares unequal to null,
        /// as in the check in FindObjectOfType. In Unity it compares equal. Only this bool
        /// conversion sees destruction.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_ActiveSelf = true;

        public int layer;
        public Transform transform { get; private set; }

        /// <summary>As in Unity: a component type that is a Transform becomes the object's transform.</summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach(transformType);
            EngineLoop.s_Objects.Add(this);
            foreach (Type t in components.Where(t => t != transformType)) AddComponent(t);
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (activeInHierarchy) EngineLoop.Activate(c);
            return c;
        }

        private Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            EngineLoop.FillSerializedFields(c);
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            bool was = activeInHierarchy;
            if (!value) EngineLoop.ForEachInHierarchy(this, EngineLoop.Deactivate);
            m_ActiveSelf = value;
            if (value && !was && activeInHierarchy) EngineLoop.ForEachInHierarchy(this, EngineLoop.Activate);
        }

        /// <summary>Calls the named method on every component of this object and of its children.</summary>
        public void BroadcastMessage(string methodName)
        {
            EngineLoop.ForEachInHierarchy(this, c => EngineLoop.Send(c, methodName));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_Owner = this, m_Routine = routine };
            EngineLoop.RunCoroutine(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal float m_WaitUntil;
        internal int m_Frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Position only: no rotation or scale enters the world position.</summary>
    public class Transform : Component
    {
        private Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            // Keeps localPosition, so the world position shifts with the new parent. Unity's
            // parent setter keeps the world position instead.
            set
            {
                if (m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = value;
                if (value != null) value.m_Children.Add(this);
            }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}

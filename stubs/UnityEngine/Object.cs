// Plain stand-in for the Unity engine: the object model (objects, components, behaviours, transforms).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_name; }
            set { if (this is Component c) c.gameObject.name = value; else m_name = value; }
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.m_destroyed;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = Engine.Clone(source, source.name + "(Clone)", parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone);
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.GetComponent(original.GetType());
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject obj in Engine.objects)
            {
                if (!obj.activeInHierarchy) continue;
                foreach (Component component in obj.m_components)
                {
                    if (component is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.m_components.Remove(component);
                component.m_destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform) DestroyImmediate(child.gameObject);
            go.transform.parent?.m_children.Remove(go.transform);
            Engine.objects.Remove(go);
            go.m_destroyed = true;
            foreach (Component c in go.m_components) c.m_destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>(1);
        public Transform transform { get; internal set; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            m_components.Add(transform);
            Engine.objects.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T t) return t;
            }
            return default;
        }

        internal Component GetComponent(Type type)
        {
            return m_components.Find(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform rect)
            {
                // A RectTransform takes the place of the plain Transform, as in the engine.
                rect.m_children = transform.m_children;
                rect.m_parent = transform.m_parent;
                m_components[0] = transform = rect;
                return component;
            }
            m_components.Add(component);
            Engine.Register(component);
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component component in m_components.ToArray())
            {
                received |= Engine.Send(component, methodName, value);
            }
            if (!received) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(obj => obj.name == name && obj.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        internal Component CloneFor(GameObject target)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = target;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        internal bool m_awoken, m_started;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children;
        internal Vector3 localPosition { get; set; }
        internal Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
            set { localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0, 0, 1); }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                m_parent?.m_children.Remove(this);
                Attach(value);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal void Attach(Transform value)
        {
            m_parent = value;
            if (value != null) (value.m_children ??= new List<Transform>()).Add(this);
        }

        public int childCount
        {
            get { return m_children == null ? 0 : m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public Transform Find(string n)
        {
            return m_children?.Find(child => child.name == n);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public IEnumerator GetEnumerator()
        {
            return (m_children == null ? new Transform[0] : m_children.ToArray()).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
    }
}

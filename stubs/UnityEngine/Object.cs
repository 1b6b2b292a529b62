// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): the behaviour the game's scripts rely on, run by Engine instead of the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // A destroyed object counts as null, as in the engine.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed, and at once; Unity also destroys components and
            // defers destruction to the end of the frame.
            if (obj is GameObject go && go)
                Engine.DestroyObject(go);
        }

        /// <summary>
        /// Casts to GameObject, so passing a component throws here, whereas Unity keeps that
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).persistent = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(false);
            copy.transform.SetParent(parent);
            foreach (Component c in original.components)
            {
                // The copy gets a new transform, so position, angles and scale start at defaults
                // instead of the original's, unlike Unity.
                if (c is Transform)
                    continue;
                // This shallow copy leaves fields pointing at the original's objects; Unity
                // redirects references inside the copied hierarchy to the clone.
                Component k = (Component)c.MemberwiseClone();
                if (k is MonoBehaviour mb)
                    mb.awoken = mb.onEnabled = mb.started = false;
                copy.Attach(k);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform).SetActive(child.gameObject.activeSelf);
            return copy;
        }

        // The live components of that type on active objects.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in Engine.roots.ToArray())
                Collect(root, type, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, List<Object> found)
        {
            if (!go.activeSelf)
                return;
            foreach (Component c in go.components)
                if (type.IsInstanceOfType(c))
                    found.Add(c);
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, type, found);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        // An asset (a loaded resource) is not part of any scene.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            if (inScene)
                Engine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Engine.Activation(this, value);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Attach((Component)Activator.CreateInstance(type));
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy)
                    Engine.Wake(mb);
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else
                Engine.roots.Add(gameObject);
            if (was != gameObject.activeInHierarchy)
                Engine.Activation(gameObject, !was);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string childName)
        {
            // Matches direct children by exact name only, so a path with '/' finds nothing here,
            // unlike Unity.
            return children.Find(c => c.name == childName);
        }

        public Transform FindChild(string childName)
        {
            return Find(childName);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return anchoredPosition3D; }
            set { anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z); }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled != value) { isEnabled = value; EnabledChanged(); } }
        }

        /// <summary>
        /// Empty and not overridden, so setting enabled on a MonoBehaviour sends no OnEnable or
        /// OnDisable here, unlike Unity.
        /// </summary>
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.stop();
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, at = Time.time + time });
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal Action stop;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the object
// bookkeeping and lifecycle messages the scripts rely on. Renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool destroyed;
        private string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.scene = null;
        }
        internal virtual void DestroyNow() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal string scene;
        /// <summary>Made by the scene wiring: answers GetComponent of an engine type by adding it.</summary>
        internal bool wired;
        /// <summary>Made for a GameObject field (a panel or dialog): the screen shows it even when empty.</summary>
        internal bool panel;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            scene = PlayerLoop.currentScene;
            wired = PlayerLoop.building;
            transform = new RectTransform();
            transform.gameObjectRef = this;
            components.Add(transform);
            PlayerLoop.allObjects.Add(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (before == after) return;
            if (after) PlayerLoop.Activate(this); else PlayerLoop.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            PlayerLoop.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            if (wired && typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract)
                return AddComponent(type);
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.allObjects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            if (activeInHierarchy) PlayerLoop.Deactivate(this);
            foreach (Component c in components.ToArray()) PlayerLoop.DestroyComponent(c);
            transform.SetParent(null);
            PlayerLoop.allObjects.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef.transform; } }
        public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(co);
            co.Step();
            return co;
        }
    }
}

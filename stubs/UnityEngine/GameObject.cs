// Stand-in for the Unity engine's GameObject: not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool isPrefabRoot;
        bool activeSelfFlag = true;
        string tagValue = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transformRef = new Transform();
            transformRef.owner = this;
            components.Add(transformRef);
            Host.Register(this);
        }

        public Transform transform => transformRef;

        /// <summary>
        /// Any string is accepted, and null or empty becomes "Untagged"; Unity throws when the tag
        /// is not one defined in the project's tag list.
        /// </summary>
        public string tag { get => tagValue; set => tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }

        public int layer;

        public bool CompareTag(string tag) => tagValue == tag;

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformRef; t is not null; t = t.parentRef)
                    if (!t.owner.activeSelfFlag) return false;
                return true;
            }
        }

        // In the scene: not destroyed and not under a prefab root (Host.Prefab).
        internal bool InScene
        {
            get
            {
                if (destroyed) return false;
                var t = transformRef;
                while (t.parentRef is not null) t = t.parentRef;
                return !t.owner.isPrefabRoot;
            }
        }

        // Active in hierarchy and in the scene, in one walk up the parents.
        internal bool Live
        {
            get
            {
                if (destroyed) return false;
                var t = transformRef;
                while (true)
                {
                    if (!t.owner.activeSelfFlag) return false;
                    if (t.parentRef is null) return !t.owner.isPrefabRoot;
                    t = t.parentRef;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Host.Refresh(this);
        }

        internal void SetActiveQuiet(bool value) { activeSelfFlag = value; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => Host.AddComponent(this, type);

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        // Depth-first over this object and its children; active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            return FirstInChildren<T>(this);
        }

        static T FirstInChildren<T>(GameObject go)
        {
            var c = go.GetComponent<T>();
            if (c != null) return c;
            foreach (var child in go.transformRef.children)
            {
                if (!child.owner.activeSelfFlag) continue;
                c = FirstInChildren<T>(child.owner);
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            if (activeInHierarchy) CollectInChildren(this, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            foreach (var c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in go.transformRef.children.ToArray())
                if (child.owner.activeSelfFlag) CollectInChildren(child.owner, list);
        }

        // This object and its parents; active objects only.
        public T GetComponentInParent<T>()
        {
            if (!activeInHierarchy) return default;
            for (var t = transformRef; t is not null; t = t.parentRef)
            {
                var c = t.owner.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // First active scene object with that name, in creation order.
        public static GameObject Find(string name)
        {
            foreach (var go in Host.objects)
                if (go.name == name && go.Live) return go;
            return null;
        }
    }
}

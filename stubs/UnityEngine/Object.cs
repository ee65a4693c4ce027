// Stand-in for the Unity engine's Object (identity, destroyed-equals-null, Instantiate, Destroy, Find): not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        /// <summary>
        /// Each new object takes the next id, counting up from 1 in the order objects are made, and
        /// that id is also its hash code; in Unity, objects made while the game runs get negative
        /// ids.
        /// </summary>
        readonly int instanceId = ++lastId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value ?? ""; }

        public int GetInstanceID() => instanceId;

        // A destroyed object (or a component never attached to a GameObject) compares equal to null.
        internal virtual bool Alive => !destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || !o.Alive;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() => instanceId;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Host.Clone(original, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Host.Clone(original, true, position, rotation);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Host.ScheduleDestroy(obj);

        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Host.FindAll(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Host.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

}

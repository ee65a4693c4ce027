// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: not the engine itself.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, enabledCalled, started;

        internal override bool Alive => !destroyed && !ReferenceEquals(owner, null);

        public GameObject gameObject => owner;
        public Transform transform => owner?.transformRef;

        public override string name
        {
            get => owner != null ? owner.name : "";
            set { if (!ReferenceEquals(owner, null)) owner.name = value; }
        }

        public string tag => owner?.tag;

        public bool CompareTag(string tag) => !ReferenceEquals(owner, null) && owner.CompareTag(tag);

        public T GetComponent<T>() => ReferenceEquals(owner, null) ? default : owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => ReferenceEquals(owner, null) ? default : owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => ReferenceEquals(owner, null) ? new T[0] : owner.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => ReferenceEquals(owner, null) ? default : owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Host.Sync(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal Host.ScriptInfo info;

        /// <summary>
        /// No check is made on repeatRate, so zero or a negative rate makes the method run every
        /// frame once it is due; Unity throws when the repeat rate is not above a small positive
        /// minimum.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.AddInvoke(this, methodName, time, repeatRate);
    }

    // Named by coroutines that nothing starts.
    public sealed class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    public sealed class WaitForEndOfFrame { }
}

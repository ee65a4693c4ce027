// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and coroutines: not the engine itself.
using System.Collections;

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

        public string tag { get => owner?.tag; set => owner.tag = value; }

        public bool CompareTag(string tag) => !ReferenceEquals(owner, null) && owner.CompareTag(tag);

        public T GetComponent<T>() => ReferenceEquals(owner, null) ? default : owner.GetComponent<T>();
        public Component GetComponent(System.Type type) => owner?.GetComponent(type);
        public T[] GetComponents<T>() => ReferenceEquals(owner, null) ? new T[0] : owner.GetComponents<T>();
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

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Host.CancelInvokes(this);

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Host.StopCoroutines(this);
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int kind;      // 0: next frame, 1: WaitForSeconds, 2: end of frame
        internal int frame;     // frame count when it yielded
        internal float until;   // game time it waits for (WaitForSeconds)
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}

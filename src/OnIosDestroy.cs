using UnityEngine;

public class OnIosDestroy : MonoBehaviour
{
    void Awake()
    {
#if UNITY_IOS
        foreach (var t in FindObjectsOfType<Transform>())
            if (t != transform)
                Destroy(t.gameObject);
#endif
    }
}

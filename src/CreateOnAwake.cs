/*
 * Holds its RectTransform at the parent's local origin on every frame.
 */
using UnityEngine;

public class CreateOnAwake : MonoBehaviour
{
    private void Update()
    {
        GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
    }
}

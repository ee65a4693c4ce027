using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class ReplaceSelection : MonoBehaviour {
#if UNITY_EDITOR
	public GameObject replacement;

	void OnDrawGizmosSelected () {
		if (replacement != null) {
			replacement.hideFlags = HideFlags.DontSave;
			if (Input.GetKeyDown (KeyCode.Space)) {
				GameObject newObject = Instantiate (replacement, transform.position,transform.rotation);
				newObject.transform.SetParent(transform.parent);
			}
		}
	}
#endif
}

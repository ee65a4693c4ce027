using UnityEngine;
using UnityEngine.UI;

public class LateUpdateScale : MonoBehaviour {

	Scrollbar sb;
	// Use this for initialization
	void Awake () {
		sb = GetComponent<Scrollbar>();
	}
	
	// LateUpdate, so the size is set after the scroll view has updated it this frame
	void LateUpdate () {
		// The handle size is reset to zero every frame, so it stays minimal whatever the content
		// length.
		sb.size = 0;
	}
}

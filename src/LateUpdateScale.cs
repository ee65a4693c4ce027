using UnityEngine;
using UnityEngine.UI;

public class LateUpdateScale : MonoBehaviour {

	Scrollbar scrollbar;
	// Use this for initialization
	void Awake () {
		scrollbar = GetComponent<Scrollbar>();
	}
	
	// LateUpdate, so the size is set after the scroll view has updated it this frame
	void LateUpdate () {
		// The handle size is reset to zero every frame, so it stays minimal whatever the content
		// length.
		scrollbar.size = 0;
	}
}

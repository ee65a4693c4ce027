using UnityEngine;
using UnityEngine.UI;

public class LateUpdateScale : MonoBehaviour {

	Scrollbar sb;
	// Use this for initialization
	void Awake () {
		sb = GetComponent<Scrollbar>();
	}
	
	// Update is called once per frame
	void Update () {
		// The handle size is reset to zero every frame, so it stays minimal whatever the content
		// length.
		sb.size = 0;
	}
}

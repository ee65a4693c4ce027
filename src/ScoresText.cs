/*
 * Shows GameController's current score in this object's Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresText : MonoBehaviour {

	Text txt;
	
	void Awake () {
		txt = GetComponent<Text>();
    }
	
	void Update () {
		UpdSc();
    }
	
	public void UpdSc(){

		txt.text = GameController.Instance.scores.ToString();
	}
}

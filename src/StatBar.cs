using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {

	public int pcur;
	public int pmax;

	public GameObject BarIndicator;
	public GameObject BarBack;

	public Color barColor = Color.white;

	float dx;

	public Image indicatorImage;

	// Use this for initialization
	void Awake () {
		indicatorImage = BarIndicator.GetComponent<Image>();
		indicatorImage.color = barColor;
	}

	/// <summary>
	/// Clamps to [0, pmax], e.g. with pmax 100 an input of 150 fills the bar fully and -5 empties
	/// it.
	/// </summary>
	public void SetCurrent(int a)
	{
		if (a<0) {
			pcur = 0;
		} else if (a>pmax) {
			pcur = pmax;
		} else 
			pcur = a;
		
		dx = (float)pcur / (float)pmax;
		
		if (dx > 1f) {
			dx = 1f;
		} else if (dx < 0)
			dx = 0f;
		
		indicatorImage.fillAmount = dx;
	}

	/// <summary>
	/// Zero or negative values are ignored and pmax keeps its previous value.
	/// </summary>
	public void SetMax(int a)
	{
		if (a > 0) {
			pmax = a;
		}
	}

	// Update is called once per frame
	void Update () {
		// Recomputed every frame, so writes straight to pcur also show.
		dx = (float)pcur / (float)pmax;

		if (dx > 1f) {
			dx = 1f;
		} else if (dx < 0)
			dx = 0f;

		indicatorImage.fillAmount = dx;
	}
}

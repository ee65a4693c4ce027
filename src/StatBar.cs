/*
 * Drives a UI Image's fill amount from an integer current value and maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {

	public int pcur;
	public int pmax;

	public GameObject BarIndicator;
	public GameObject BarBack;

	public Color barColor = Color.white;

	float fill;

	public Image indicatorImage;

	// Use this for initialization
	void Awake () {
		indicatorImage = BarIndicator.GetComponent<Image>();
		indicatorImage.color = barColor;
	}

	/// <summary>
	/// Clamps value into the range 0 to pmax, then fills by the ratio. For example, 30 of 120 gives
	/// a fill of 0.25.
	/// </summary>
	public void SetCurrent(int value)
	{
		if (value<0) {
			pcur = 0;
		} else if (value>pmax) {
			pcur = pmax;
		} else 
			pcur = value;
		
		fill = (float)pcur / pmax;
		
		if (fill > 1f) {
			fill = 1f;
		} else if (fill < 0)
			fill = 0f;
		
		indicatorImage.fillAmount = fill;
	}

	public void SetMax(int max)
	{
		// Zero or negative maximums are ignored, so the previous pmax is kept.
		if (max > 0) {
			pmax = max;
		}
	}

	// Update is called once per frame
	void Update () {
		// Recomputed every frame, so direct changes to pcur or pmax also show on the bar.
		fill = (float)pcur / pmax;

		if (fill > 1f) {
			fill = 1f;
		} else if (fill < 0)
			fill = 0f;

		indicatorImage.fillAmount = fill;
	}
}

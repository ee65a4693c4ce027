using UnityEngine;
using UnityEngine.UI;

public class BuyRes : MonoBehaviour {

    public GameController gc;
    public Image imgRes;
    public Text txtRes;
	public Text txtCount;
    public Text txtCost;
    public ItemType itemt;
	public int count;
	public int cost;
    public string txt;
    public Sprite sp;
    

	// Use this for initialization
	void Awake () {
        imgRes.sprite = sp;
        txtRes.text = txt;
        txtCost.text = cost.ToString();
		txtCount.text = "x" + count.ToString();
	
	}
	
	/// <summary>
	/// Buys only with enough scores. Grants items one at a time, then deducts the cost if the
	/// backpack took them, unpauses and hides "Mag", which Find needs active.
	/// </summary>
	public void BuyR() 
    {
	    if(gc.scores >= cost)
        {
			for(int i = 0; i < count; i++)
            {
                gc.LootTheItem(itemt);
            }
			
			if (gc.canloot) gc.scores -= cost;
            GameController.Instance.SetPause(false);
            GameObject.Find("Mag").SetActive(false);
            // A '/' inside txt adds a third part and changes the event shape.
            FlurryAdapter.Instance.SetEventParam("Buy Item/" + txt);
        }
       
	}
}

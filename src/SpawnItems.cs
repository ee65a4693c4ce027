/*
 * Hides and later brings back a lootable item.
 */
using UnityEngine;

public class SpawnItems : MonoBehaviour {
	
	bool itemTaken = false;
	public bool doRespawn = true;
	public GameObject itemGO;
	float _respawnTimer;
	LootItem lootItem;
	public float respawnTimerBase = 90.0f;
	public float randomModifier = 10.0f;
	// Use this for initialization
	void Awake () {
		_respawnTimer = respawnTimerBase;
		lootItem = itemGO.GetComponent<LootItem>();
		lootItem.parentSI = this;

	}
	
	// Update is called once per frame
	void Update () {
		// The countdown runs only while the item is taken. When it reaches zero, the item
		// reappears and the timer restarts at the base plus up to randomModifier seconds, for
		// example 90 to 100.
		if(itemTaken && doRespawn)
		{
			_respawnTimer -= Time.deltaTime;
		}
		if(doRespawn && _respawnTimer <= 0)
		{
			_respawnTimer = respawnTimerBase + Random.Range(0, randomModifier);
			SetActive(true);
		}
	}
	
	/// <summary>
	/// Turning the item off marks it taken, which starts the countdown.
	/// </summary>
	public void SetActive(bool on)
	{
		itemGO.SetActive(on);
		if (on) lootItem.canLoot = true;

		itemTaken = !on;
	}
}

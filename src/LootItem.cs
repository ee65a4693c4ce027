/*
 * Marks an object as lootable with the tag "Loot" and holds what it gives. Objects that are not
 * destroyed and not owned get zero to three random slots at Start, while destroyable ones take
 * their type from the first slot. When lootsCount is above 1 and a refreshing period is set,
 * SlowUpdate runs repeatedly; it retires the object once loots run out and turns canLoot back on
 * after refreshingPeriod.
 */
using UnityEngine;


public class LootItem : MonoBehaviour
{
    public SpawnItems parentSI;
    public bool isEventTrigger = false;
    private float refreshingTimer;
    public ItemType type = ItemType.HealthPack;
    public CraftingIngredient[] whatToLoot = new CraftingIngredient[1];
    public bool isFinite = true;
    public int RandomK = 60;
    public int lootsCount = 1;
    public bool canLoot = true;
    public bool doDestroyObject = true;
    public bool hasRefreshingPeriod = true;
    public float refreshingPeriod = 5.0f;
    public int MaxSize = 5;

    public float slowRepeatRate = 1.0f;
    public bool own = false;
    public int CurrenSize = 0;

    public bool IsWater;

    public bool IsMoneyTresure = false;
    public bool IsMimic = false;
    public int money = 0;

    // Use this for initialization
    void Start ()
	{
        if (!doDestroyObject)
        {
            if (!own)
            {
                // The int overload excludes the upper bound, so there are 0 to 3 slots.
                var length = Random.Range(0, 4);
                whatToLoot = new CraftingIngredient[length];

                for (int i = 0; i < whatToLoot.Length; i++)
                {
                    whatToLoot[i] = new CraftingIngredient();
                    // Each slot takes the first key that passes the roll with usingType NotSet or
                    // Eat and a type other than Fists. The roll passes for RandomK + 1 of 100 values: 60 gives
                    // 61%. If nothing passes, the slot keeps count 0.
                    foreach (var it in ItemsSetup.Instance.itemsDictionary.Keys)
                    {
                        if (Random.Range(0, 100) <= RandomK)
                        {
                            var itemStats = ItemsSetup.Instance.itemsDictionary[it];
                            if (itemStats.usingType == ItemUsingType.NotSet || itemStats.usingType == ItemUsingType.Eat)
                            {
                                if (itemStats.type != ItemType.Fists)
                                {
                                    whatToLoot[i].type = it;
                                    // Gives 1 or 2, because the upper bound is excluded.
                                    whatToLoot[i].count = Random.Range(1, 3);
                                    break;
                                }
                            }
                        }

                    }
                }
            }
        }
        else
        {
            // Destroyable loot needs at least one whatToLoot entry here.
            type = whatToLoot[0].type;
        }

        refreshingTimer = refreshingPeriod;

        if (lootsCount > 1 && hasRefreshingPeriod)
        {
            // Starts after one slowRepeatRate and then repeats at that interval.
            InvokeRepeating("SlowUpdate", slowRepeatRate, slowRepeatRate);
        }

        // PlayerController sends its trigger contact with "Loot" objects to ProcessLoot.
        gameObject.tag = "Loot";
	}

	private void SlowUpdate()
	{
		if (lootsCount <= 0)
		{
			// Destroys a destroyable object; any other just has this component disabled.
			if (doDestroyObject)
            {
                Destroy(this.gameObject);
            }
			else
				this.enabled = false;
		}
		if (!canLoot)
		{
			// With a period of 5.0 and a rate of 1.0, canLoot comes back after five calls.
			refreshingTimer -= slowRepeatRate;
			if (refreshingTimer <= 0)
			{
				canLoot = true;
				refreshingTimer = refreshingPeriod;
			}
		}
	}
}

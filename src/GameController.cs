/*
 * Runs one survival session as a scene singleton that the rest of the game reaches through
 * Instance. It holds player progress, builds the backpack inventory, handles pickup, crafting,
 * eating, wearing and building, and saves or restores all of it through PlayerPrefs. Start gives
 * the player fists and then replays every saved item count through LootTheItem(ItemType). That
 * method sets the shared canloot flag, and callers read it right after each add to decide whether
 * to consume ingredients or remove the world object. Update runs the pursuit-status countdown and
 * performs the delayed scene reload that Replay requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

/// <summary>
/// RequireComponent makes Unity add a PlayerData next to this component, so the
/// GetComponent&lt;PlayerData&gt; call in Awake finds one.
/// </summary>
[RequireComponent(typeof(PlayerData))]
public class GameController : MonoBehaviour
{
    /// <summary>
    /// SetPause writes one of these values into playerData.gameState.
    /// </summary>
    public enum GameState { GameProcess, Pause }

    private static GameController _instance;

    /// <summary>
    /// On first access, returns the controller found in the scene with FindObjectOfType; if none
    /// exists, creates a new GameObject carrying a fresh GameController. Later calls reuse the
    /// cached reference.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();
                if (_instance == null)
                {
                    GameObject gc = new GameObject("GameController");
                    _instance = gc.AddComponent<GameController>();
                }
            }

            return _instance;
        }
    }

    [Header("Звуки")]
    public AudioSource sndEat;
    public AudioSource sndFry;

    [Header("Список ботов")]
    public List<Collider> botsInRange;

    [Header("Список объектов")]
    public List<Collider> lootsInRange;

    [Header("Параметры игрока")]
    public int Day = 1;
    public int scores;
    public int playerXP;
    public int playerLVL;
    /// <summary>
    /// XP total needed for the next level, computed as (int)(L * sqrt(L)) * 75 for the current
    /// level L; for example, level 1 gives 75 and level 3 gives (int)5.196 = 5, times 75, which is
    /// 375.
    /// </summary>
    public int playerXPtogetLVL;
    /// <summary>
    /// Threshold of the current level, using L - 1 in the same formula; at level 1 this is 0, at
    /// level 3 it is (int)2.828 = 2, times 75, which is 150.
    /// </summary>
    public int playerXPtogetLVLprev;
    /// <summary>
    /// Score cost that NewLife deducts for a resurrection.
    /// </summary>
    public int scoresToNewLife;
    public PlayerController playerController;
    public WeaponController weaponController;
    public PlayerData playerData;
    [HideInInspector] public Transform pltr;

    [Header("Параметры ботов")]
    public int botMax;
    public int botNum;
    public int botCounter;



    /// <summary>
    /// Counts calls and, on the seventh (counter goes from 6 to 7), resets to 0 and asks GBNHZshow
    /// to show "botdie"; the other six calls only increment.
    /// </summary>
    public void AddBotCounter()
    {
        botCounter++;
        if (botCounter > 6)
        {
            botCounter = 0;
            GBNHZshow.Instance.Show("botdie");
            return;
        }
    }

    /// <summary>
    /// playerXP is cumulative and never reset, and at most one level is gained per call; for
    /// example, at level 1 (threshold 75), adding 500 gives level 2 with threshold 150, and the
    /// next call levels again because XP already exceeds it.
    /// </summary>
    public void PlayerXPAdd(int x)
    {
        playerXP += x;
        if (playerXP >= playerXPtogetLVL)
        {
            playerLVL++;
            // The int cast truncates the product before the multiplication by 75, so thresholds
            // are always multiples of 75.
            playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 75;
            playerXPtogetLVLprev = (int)((playerLVL - 1) * Mathf.Sqrt(playerLVL - 1)) * 75;
            FlurryAdapter.Instance.SetEventParam("Reach Xp Level/" + playerLVL);
        }
    }

    /// <summary>
    /// Same level-up rule as PlayerXPAdd(int), with a fixed gain of 10 XP.
    /// </summary>
    public void PlayerXPAdd()
    {
        playerXP += 10;
        if (playerXP >= playerXPtogetLVL)
        {
            playerLVL++;
            playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 75;
            playerXPtogetLVLprev = (int)((playerLVL - 1) * Mathf.Sqrt(playerLVL - 1)) * 75;
            FlurryAdapter.Instance.SetEventParam("Reach Xp Level/" + playerLVL);
        }
    }

    [Header("GUI")]
    public GameObject ScreenWin;
    public GameObject ScreenLose;
    public GameObject ScreenGameGUI;
    public GameObject tutor;
    public GameObject intro;
    public GameObject joy;
    public GameObject btnCreator;
    public GameObject Slider;
    public GameObject btnLoot;
    private bool tutorOpened;
    public Image joystickImage;
    public GameObject CookButton;
    public bool canCook;
    public Text textToNewLife;
    /// <summary>
    /// Map pieces that LoadPartsOfMap hides once the player has unlocked them.
    /// </summary>
    public GameObject[] PMapa;

    public void BtnSleep()
    {
        bbed.Sleeeep();
    }

    public GameObject inventorypanel;
    public GameObject boxpanel;
    public GameObject plaingpanel;


    public float fbGridSize = 2.72f;

    [Header("Объекты для крафта")]
    public GameObject fireplacePrefab;
    public GameObject bTable;
    public GameObject bTableM;
    public GameObject bTableS;
    public GameObject bFloor;            // Пол
    public GameObject bWall;             // Стена простая
    public GameObject bWallWW;           // Стена с окном
    public GameObject bWallWD;           // Стена с дверью
    public GameObject bStair;            // Ступень
    public GameObject bSunflower;        // Подсолнух
    public GameObject bCarrot;           // Морковка
    public GameObject bCorn;             // Кукуруза
    public GameObject bBed;              // Постель
    public GameObject bBox;              // Коробка
    public GameObject bRoof;             // Крыша
    public GameObject bTorch;            // Свечка
    public GameObject bTableW;           // Верстак
    public GameObject bTableA;           // Столик охотника
    public GameObject bTableB;           // Столик строителя
    public GameObject bMetalTrap;        // Капкан

    public Creator creator;
    public BuildSaver buildsaver;
    private Transform creatorTr;

    /// <summary>
    /// Worn clothing, at most one item per slot; Wear refuses an occupied slot, and SaveAllItems
    /// stores each entry as a key named after the slot with the item type name as its value.
    /// </summary>
    public Dictionary<Slot, ItemType> Slots = new Dictionary<Slot, ItemType>();

    [Header("Сообщения")]
    public LootJournal lootJournal;                    // Окошко с сообщениями
    /// <summary>
    /// The {0} placeholder is filled with the item's itemName in LootTheItem(ItemType).
    /// </summary>
    public string lootPhraseFormat = "You picked up a {0}";    // Формат сообщения
    public HealthBarResources healthBarForResources;
    public StatBar savebar;
    public Text save;
    /// <summary>
    /// Outcome of the most recent LootTheItem(ItemType): true when the item fit, false when the
    /// backpack was full. Cook, CraftItem and LootTheItem() read it right after adding.
    /// </summary>
    public bool canloot;

    [Header("Сон")]
    public DayNightSurvival daynight;
    public GameObject textSleeping;
    public Image faderBlack1;
    public Image faderBlack2;
    public GameObject btnSleep;
    public Sleeping bbed;


    [Header("Полиция")]
    public int status; // Статус преследования
    public int agression; // Агрессия
    public float multiple; // Множитель агрессии (агрессия будет меняться в зависимости от статуса игрока)
    public float aggroCount; // Счетчик увеличения статуса
    public bool hide; // скрыться
    public GameObject explosion;
    /// <summary>
    /// Seconds left before the pursuit resets while hiding; it starts at 15, and AgreessionControl
    /// refills it to 10 whenever status is 0.
    /// </summary>
    public float time2hide = 15;

    [Header("Одежда")]
    public ArmoryItemSprite Head;
    public ArmoryItemSprite Body;
    public ArmoryItemSprite Lags;
    public ArmoryItemSprite Hands;
    public ArmoryItemSprite Steps;


    [Header("Звуки")]
    public AudioSource SoundChopWood;
    public AudioSource SoundChopStone;
    /// <summary>
    /// CanMakeBot returns true only while this is true; within this class it keeps its false value.
    /// </summary>
    bool doMakeBots = false;
    // счетчик времени для усиления агрессии
    public void AgreessionControl()
    {
        if (agression > multiple * status && status < 5)
        {
            status++;
        }
        if (status > 0)
        {
            if (aggroCount < 1)
            {
                hide = true;
            }
        }
        else
        {
            hide = false;
            time2hide = 10;
        }
        if (hide && aggroCount < 1)
        {
            if (time2hide > 0)
            {
                time2hide -= Time.deltaTime;
            }
            else
            {
                agression = 0;
                status = 0;
            }
        }
    }

    /// <summary>
    /// Grants one of each listed item and two YBody items through LootTheItem, so backpack capacity
    /// applies and a full backpack silently skips new types.
    /// </summary>
    public void AddItems()
    {
        LootTheItem(ItemType.Wood);
        LootTheItem(ItemType.Stone);
        LootTheItem(ItemType.Iron);
        LootTheItem(ItemType.Flower);
        LootTheItem(ItemType.Bottle);
        LootTheItem(ItemType.Campfire); // костерок

        LootTheItem(ItemType.AnimalSkin);
        LootTheItem(ItemType.Charcoal);
        LootTheItem(ItemType.Flint);
        LootTheItem(ItemType.Fiber);
        LootTheItem(ItemType.Stick);
        LootTheItem(ItemType.Rope);
        LootTheItem(ItemType.Nail);
        LootTheItem(ItemType.FirstAidAdd);

        LootTheItem(ItemType.YBody);
        LootTheItem(ItemType.YBody);

        LootTheItem(ItemType.YHands);
        Debug.Log("<color=green>AddItems Ok...</color>");
    }

    /// <summary>
    /// Restores the run saved by SaveAllItems. Level thresholds are recomputed from the stored
    /// level instead of being loaded, and a missing level defaults to 1, which gives a threshold of
    /// 75. Items are re-added one unit at a time through LoadItem, so capacity checks and journal
    /// messages run for each unit. Worn clothes are re-applied without consuming anything, and
    /// InventorySize is then reset to the number of distinct backpack entries.
    /// </summary>
    public void LoadAllItems()
    {
        playerXP = PlayerPrefs.GetInt("playerXP", 0);
        Day = PlayerPrefs.HasKey("Day") ? PlayerPrefs.GetInt("Day") : 1;
        playerLVL = PlayerPrefs.GetInt("playerLVL", 1);
        playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 75;
        playerXPtogetLVLprev = (int)((playerLVL - 1) * Mathf.Sqrt(playerLVL - 1)) * 75;

        scores = PlayerPrefs.GetInt("scores", 0);


        var time = PlayerPrefs.HasKey("daytime") ? PlayerPrefs.GetFloat("daytime") : 0;

        // GameObject.Find returns null for a missing or inactive object named "DayNightSurvival",
        // in which case GetComponent throws here.
        GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().AddTime(time);

        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
        {
            if (it != ItemType.Fists) LoadItem(it);   // LoadStartingLoots gave them
        }

        // The position and rotation are restored only when all six keys exist; otherwise the
        // player keeps the scene's starting transform.
        if (PlayerPrefs.HasKey("PPX"))
        {
            if (PlayerPrefs.HasKey("PPY"))
            {
                if (PlayerPrefs.HasKey("PPZ"))
                {
                    if (PlayerPrefs.HasKey("PRX"))
                    {
                        if (PlayerPrefs.HasKey("PRY"))
                        {
                            if (PlayerPrefs.HasKey("PRZ"))
                            {
                                // Coordinates were saved as truncated ints; y gets +1 here and +1
                                // again on the next line, so a saved PPY of 5 places the player at
                                // y = 7.
                                Vector3 p = new Vector3(PlayerPrefs.GetInt("PPX"), PlayerPrefs.GetInt("PPY") + 1f, PlayerPrefs.GetInt("PPZ"));
                                Vector3 r = new Vector3(PlayerPrefs.GetInt("PRX"), PlayerPrefs.GetInt("PRY"), PlayerPrefs.GetInt("PRZ"));
                                GameObject.Find("FPSController").transform.position = p + new Vector3(0, 1f, 0);
                                GameObject.Find("FPSController").transform.rotation = Quaternion.Euler(r);
                            }
                        }
                    }
                }
            }
        }

        foreach (Slot it in Enum.GetValues(typeof(Slot)))
        {
            if (PlayerPrefs.HasKey(it.ToString()))
            {
                // Dictionary.Add throws on an existing key, so Slots must be empty when this runs;
                // each stored type name is turned back into an ItemType by ItemsSetup.
                Slots.Add(it, ItemsSetup.Instance.GetType(PlayerPrefs.GetString(it.ToString())));
            }
        }

        foreach (ItemType it in Slots.Values)
        {
            LoadWear(it);
        }

        // LootTheItem(ItemType) counts a slot only for a type new to the backpack, so the
        // distinct-entry count matches the capacity rule it enforces.
        playerData.InventorySize = InventoryBackpack.Instance.itemsDictionary.Count;
        Debug.Log("<color=green>LoadAllItems Ok...</color>");
    }

    /// <summary>
    /// The (int) casts truncate toward zero, so x = 12.9 saves as 12 and x = -3.7 as -3, and
    /// eulerAngles yields rotations in 0 to 360. Every ItemType is written, with 0 when absent, so
    /// stale counts from earlier saves are overwritten.
    /// </summary>
    public void SaveAllItems()
    {

        var p = GameObject.Find("FPSController").transform.position;
        var r = GameObject.Find("FPSController").transform.rotation.eulerAngles;

        PlayerPrefs.SetInt("PPX", (int)p.x);
        PlayerPrefs.SetInt("PPY", (int)p.y);
        PlayerPrefs.SetInt("PPZ", (int)p.z);
        PlayerPrefs.SetInt("PRX", (int)r.x);
        PlayerPrefs.SetInt("PRY", (int)r.y);
        PlayerPrefs.SetInt("PRZ", (int)r.z);

        PlayerPrefs.SetInt("Day", Day);
       

        PlayerPrefs.SetInt("scores", scores);
        PlayerPrefs.SetInt("playerXP", playerXP);
        PlayerPrefs.SetInt("playerLVL", playerLVL);
        PlayerPrefs.SetFloat("daytime", GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().time);

        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
        {
            SaveItem(it);
        }

 
        // Every slot key is deleted before the current Slots are written, so clothing taken off
        // since the last save does not reappear on load.
        foreach (Slot it in Enum.GetValues(typeof(Slot))) PlayerPrefs.DeleteKey(it.ToString());
        foreach (Slot it in Slots.Keys)
        {
            PlayerPrefs.SetString(it.ToString(), Slots[it].ToString());
        }

        Debug.Log("<color=green>SaveAllItems Ok...</color>");
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so while the game is paused (timeScale 0) the save label
    /// and bar stay visible until play resumes and 4 seconds pass.
    /// </summary>
    public IEnumerator offsave()
    {
        yield return new WaitForSeconds(4.0f);
        save.enabled = false;
        savebar.gameObject.SetActive(false);
    }

    /// <summary>
    /// The key uses the enum's numeric value, for example "item3", so renumbering ItemType changes
    /// which saved count each item loads.
    /// </summary>
    private void SaveItem(ItemType it)
    {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(it) && InventoryBackpack.Instance.itemsDictionary[it].count > 0)
        {
            PlayerPrefs.SetInt("item" + ((int)it).ToString(), InventoryBackpack.Instance.itemsDictionary[it].count);
        }
        else
        {
            PlayerPrefs.SetInt("item" + ((int)it).ToString(), 0);
        }
    }

    /// <summary>
    /// A missing key counts as 0 and adds nothing; otherwise the item is added one unit per loop
    /// pass.
    /// </summary>
    private void LoadItem(ItemType it)
    {
        int count = PlayerPrefs.HasKey("item" + ((int)it).ToString()) ? PlayerPrefs.GetInt("item" + ((int)it).ToString()) : 0;

        for (int i = 0; i < count; i++)
        {
            LootTheItem(it);
        }
    }

    /// <summary>
    /// The analytics event is sent before the score check, so it fires even when the resurrection
    /// is refused for lack of scores.
    /// </summary>
    public void NewLife()
    {
        FlurryAdapter.Instance.SetEventParam("Use Ressurection");
        Debug.Log("QWE");
        if (scores >= scoresToNewLife)
        {
            scores = scores - scoresToNewLife;
            playerController.playerData.healthCurrent = playerController.playerData.healthMax;
            ShowJOY();
            // Restores normal time, since the lose screen is shown while time may be frozen.
            Time.timeScale = 1.0f;
            playerController.isActive = true;
            ScreenLose.SetActive(false);
            Debug.Log("RELOAD");
            FlurryAdapter.Instance.SetEventParam("Gold Eardned Ressurection");

        }


    }

    public void AddEnergy(int x)
    {
        playerData.energyCurrent += x;
    }

    public void ChangeMoney(int amount)
    {
        scores += amount;
    }

    public void GetReward()
    {
        // The reward amount comes from GBNHZinit.GetDelay("reward0"), truncated to an int.
        scores += (int)GBNHZinit.GetDelay("reward0");
        FlurryAdapter.Instance.SetEvent("Reward Gold Earned");
    }

    /// <summary>
    /// Fried meat is added first, and the raw meat is removed only when that add succeeded; the
    /// inventory is then closed and the fry sound played. Nothing happens unless Meat has a
    /// backpack entry and canCook is set.
    /// </summary>
    public void Cook()
    {
        bool haveMeat = InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.Meat);
        if (haveMeat)
        {
            if (canCook)
            {
                LootTheItem(ItemType.FriedMeat);
                if (canloot) ConsumeItem(ItemType.Meat);
                weaponController.CloseInventory();
                sndFry.Play();
            }
        }
    }

    /// <summary>
    /// The result is added before the ingredients are taken, so with a full backpack (canloot
    /// false) no ingredients are consumed; each ingredient is removed one unit per count.
    /// </summary>
    public void CraftItem(CraftingRecipe craftingRecipe)
    {
        LootTheItem(craftingRecipe.result);

        if (canloot)
        {
            foreach (CraftingIngredient craftInfo in craftingRecipe.ingredients)
            {
                for (int i = 0; i < craftInfo.count; i++)
                {
                    ConsumeItem(craftInfo.type);
                }
            }
        }
    }

    /// <summary>
    /// Casts the int to ItemType and places that item as a build.
    /// </summary>
    public void UseItem(int type)
    {
        CreateItem((ItemType)type);
    }

    /// <summary>
    /// The isBuild argument is overwritten: a non-null prefab always makes this a build. The copy
    /// is spawned at the last raycast hit plus the player's forward vector and handed to
    /// creator.UpdateObj2. It is then given rotation q and parked at y = -1000 out of view. With
    /// type &gt;= 0, creator takes it as the object being placed, and the placement button and
    /// slider are shown by restoring their scale to 1.
    /// </summary>
    private GameObject CreateObject(ItemType it, GameObject go, Quaternion q, Vector3 voffset, bool isBuild = false, int type = -1)
    {
        if (go != null)
        {
            isBuild = true;
            go = Instantiate(go, hitInfo.point + playerController.transform.forward, go.transform.rotation);
            creator.UpdateObj2(go);

        }
        else
        {
            isBuild = false;
        }
        go.transform.rotation = q;

        if (isBuild)
        {
            go.transform.position = new Vector3(0, -1000f, 0);
            if (type >= 0)
            {
                creator.obj = go;
                btnCreator.transform.localScale = new Vector3(1, 1, 1);
                Slider.transform.localScale = new Vector3(1, 1, 1);
                creator.objtype = it;
            }
        }
        else
        {
            ConsumeItem(it);
        }
        weaponController.CloseInventory();
        return go;
    }

    /// <summary>
    /// Filled by the raycast in CreateItem and read by CreateObject, so CreateObject depends on
    /// CreateItem having cast first.
    /// </summary>
    RaycastHit hitInfo;
    /// <summary>
    /// Builds only when a downward ray from the player hits a collider. Passing type 1 makes
    /// CreateObject hand the object to creator. The dictionary indexer throws for a type that
    /// ItemsSetup does not know.
    /// </summary>
    public void CreateItem(ItemType type)
    {
        ItemStats item = ItemsSetup.Instance.itemsDictionary[type];
        if (Physics.Raycast(playerController.transform.position, Vector3.down, out hitInfo))
        {

            CreateObject(item.type, item.prefab, item.prefab.transform.rotation, new Vector3(0, 0, 0), true, 1);
        }
    }

    /// <summary>
    /// Adds the collider on enter and removes it on exit, without duplicates. The loot button
    /// follows the latest event, so any exit hides it even while other loot remains in range.
    /// </summary>
    public void ProcessLoot(Collider other, bool isEnter)
    {
        btnLoot.SetActive(isEnter);

        if (isEnter)
        {
            if (!lootsInRange.Contains(other))
            {
                lootsInRange.Add(other);
            }
        }
        else
        {
            if (lootsInRange.Contains(other))
            {
                lootsInRange.Remove(other);
            }
        }

    }

    /// <summary>
    /// Acts on the first non-null collider in range. A money treasure adds its money and is
    /// destroyed. A pickup (doDestroyObject) is guarded by canLoot against double pickup and added
    /// to the backpack. Anything else is a container: the game pauses and the box panel opens with
    /// its contents. Afterwards, on success, the collider leaves the range list when the loot is
    /// finite or has no LootItem.
    /// </summary>
    public void LootTheItem()
    {
        if (lootsInRange.Count(l => l != null) > 0)
        {

            LootItem loot;
            Collider lootCollider = lootsInRange.FirstOrDefault(l => l != null);
            loot = lootCollider.GetComponent<LootItem>();

            if (loot != null)
            {
                if (!loot.IsMoneyTresure)
                {
                    if (loot.doDestroyObject)// Если объект поднимают , а не открывают
                    {
                        // canLoot is cleared before adding, so a second tap during the same pickup
                        // returns here.
                        if (!loot.canLoot) return;
                        loot.canLoot = false;
                        loot.lootsCount--;
                        weaponController.playingPanel.SetActive(true);
                        if (loot.type == ItemType.Fish)
                        {
                            // Range(0, 100) with ints returns 0 to 99, so the 20 values below 20
                            // give a 20% catch chance. On a miss nothing is added, and canloot
                            // keeps its value from the previous add.
                            int catchRoll = UnityEngine.Random.Range(0, 100);
                            if (catchRoll < 20) LootTheItem(loot);
                        }
                        else LootTheItem(loot);
                        SetPause(false);
                        if (!canloot) { loot.canLoot = true; loot.lootsCount++; }   // refused: the item stays
                        else if (loot.parentSI != null) loot.parentSI.SetActive(false); else if (!loot.IsWater) Destroy(loot.gameObject);
                        btnLoot.SetActive(false);
                    }
                    else
                    {
                        SetPause(true);
                        weaponController.BoxPanel.SetActive(true);
                        weaponController.playingPanel.SetActive(false);
                        Loot2backpack(loot);
                        btnLoot.SetActive(false);

                    }
                }
                else
                {
                    scores += loot.money;
                    Destroy(loot.gameObject);
                }
            }
            

            if (canloot)
            {
                if (loot == null || loot.isFinite)
                {
                    if (lootsInRange.Contains(lootCollider))
                    {
                        lootsInRange.Remove(lootCollider);
                    }
                    // Bottles, fish and pickups with a parentSI are excluded from this removal, so
                    // those sources stay in the world.
                    if (loot != null && loot.doDestroyObject && loot.type != ItemType.Bottle && loot.type != ItemType.Fish && loot.parentSI == null)
                    {
                       
                        Destroy(lootCollider.gameObject);
                       
                    }
                }
                if (lootsInRange.Count <= 0) btnLoot.SetActive(false);
            }

            
        }
        else
        {
            // Every entry was null, so the list is emptied and the button hidden.
            btnLoot.SetActive(false);
            lootsInRange.Clear();
        }

    }

    /// <summary>
    /// Logs an analytics event naming the item type, then adds one unit.
    /// </summary>
    public void LootTheItem(LootItem item)
    {

        FlurryAdapter.Instance.SetEventParam("Loot Item/" + item.type.ToString());
        LootTheItem(item.type);



    }

    /// <summary>
    /// Points Box_pack at this container and its size fields and refreshes InventoryBackpackBox. It
    /// then flattens whatToLoot into parallel type and count arrays for the box display.
    /// </summary>
    public void Loot2backpack(LootItem item)
    {
        Box_pack.Instance.loot = item;
        Box_pack.Instance.MaxSize = item.MaxSize;
        Box_pack.Instance.CurrentSize = item.CurrenSize;
        InventoryBackpackBox.Instance.GatherAllitem();
        ItemType[] types = new ItemType[item.whatToLoot.Length];
        int[] counts = new int[item.whatToLoot.Length];
        for (int i = 0; i < item.whatToLoot.Length; i++)
        {
            types[i] = item.whatToLoot[i].type;
            counts[i] = item.whatToLoot[i].count;
        }
        Loot2backpack(types, counts);
    }

    public void Loot2backpack(ItemType[] type, int[] count)
    {
        // The grid layout is re-enabled so newly added cells are arranged.
        Box_pack.Instance.gridLayoutGroup.enabled = true;
        Box_pack.Instance.UpdateItemCount(type, count);
    }

    /// <summary>
    /// Writes what is left in the box back into the container's whatToLoot, in ItemType enum order,
    /// and then empties both box views for every known item type. The contents must be collected
    /// before the removal loops clear them.
    /// </summary>
    public void poot2backpack()
    {
        List<ItemType> types = new List<ItemType>();
        List<int> counts = new List<int>();
        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
        {
            if (Box_pack.Instance.itemsDictionary.ContainsKey(it))
            {
                types.Add(it);
                counts.Add(Box_pack.Instance.itemsDictionary[it].count);
            }
        }

        poot2backpack(types, counts);
        foreach (ItemType key in ItemsSetup.Instance.itemsDictionary.Keys)
        {
            Box_pack.Instance.RemoveItem(key, true);

        }
        foreach (ItemType key in ItemsSetup.Instance.itemsDictionary.Keys)
        {
            InventoryBackpackBox.Instance.RemoveItem(key, true);

        }
    }

    /// <summary>
    /// Replaces the container's whatToLoot with a new array; count must be at least as long as
    /// type, since it is indexed by the same positions.
    /// </summary>
    public void poot2backpack(List<ItemType> type, List<int> count)
    {
        Box_pack.Instance.loot.whatToLoot = new CraftingIngredient[type.Count];
        for (int i = 0; i < type.Count; i++)
        {
            Box_pack.Instance.loot.whatToLoot[i] = new CraftingIngredient();
            Box_pack.Instance.loot.whatToLoot[i].type = type[i];
            Box_pack.Instance.loot.whatToLoot[i].count = count[i];

        }
    }

    /// <summary>
    /// A count of 0 or less adds nothing; each unit is checked against capacity separately, so a
    /// full backpack can accept only part of the count.
    /// </summary>
    public void LootTheItem(ItemType itemType, int count)
    {
        for (int i = 0; i < count; i++)
        {
            LootTheItem(itemType);
        }
    }

    /// <summary>
    /// A type already in the backpack only raises its count and uses no capacity; a new type needs
    /// InventorySize below InventoryMaxSize and takes one slot. With size 9 of 10, a new type
    /// brings the size to 10; the next new type is refused with "Can`t loot" and sets canloot
    /// false. After a success, the backpack, hot panel, recipe views and journal are updated.
    /// </summary>
    public void LootTheItem(ItemType type)
    {
        InventoryBackpack.Instance.gridLayoutGroup.enabled = true;
        int newCount = 0;
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
        {
            newCount = InventoryBackpack.Instance.itemsDictionary[type].count + 1;
            canloot = true;
        }
        else if (playerData.InventorySize < playerData.InventoryMaxSize)
        {
            GameController.Instance.playerData.InventorySize++;
            GameController.Instance.canloot = true;
            newCount = 1;
        }
        else
        {
            lootJournal.AddText("Can`t loot", true);
            GameController.Instance.canloot = false;
            newCount = 0;
        }
        if (canloot)
        {
            InventoryBackpack.Instance.UpdateItemCount(type, newCount);

            InventoryHotPanel.Instance.UpdateItemCount(type, newCount);

            RecipeDetails.Instance.UpdateCount();
            RecipesWindow.Instance.UpdateAvailability();
            
            lootJournal.AddText(string.Format(lootPhraseFormat, ItemsSetup.Instance.itemsDictionary[type].itemName), true);
        }
    }

    public void UpdateItems()
    {
    }


    /// <summary>
    /// The new count is computed before RemoveItem so the hot panel shows the value after removal.
    /// The return value lets Eat and Wear apply their effects only when a unit was actually taken.
    /// </summary>
    public bool ConsumeItem(ItemType type)
    {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type) && InventoryBackpack.Instance.itemsDictionary[type].count > 0)
        {
            int newCount = InventoryBackpack.Instance.itemsDictionary[type].count;
            newCount--;
            // Удаляем айтем и обновляем каунт
            InventoryBackpack.Instance.RemoveItem(type);

            // Обновляем инфу на панельке с забейбазами
            InventoryHotPanel.Instance.UpdateItemCount(type, newCount);

            // Обновляем инфу на случай если у нас открыта панелька с крафтами и есть  нужный рецепт, чтоб кол-во обновидось
            RecipeDetails.Instance.UpdateCount();
            RecipesWindow.Instance.UpdateAvailability();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Draws from playerData.counterGathered, indexed by the numeric ItemType; this is separate
    /// from the backpack counts.
    /// </summary>
    public bool ConsumeItem(LootItem item)
    {
        if (playerData.counterGathered[(int)item.type] > 0)
        {
            playerData.counterGathered[(int)item.type] -= 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The backpack indexer throws when the type is absent, so the item must be looted first, as
    /// LoadStartingLoots does. A copy of the backpack entry, still parented to the backpack, goes
    /// into the equipped inventory and the weapon switches to it.
    /// </summary>
    public void Equip(ItemType type)
    {
        InventoryItem item = InventoryBackpack.Instance.itemsDictionary[type];

        InventoryItem s = Instantiate(item);
        s.parentInventory = InventoryBackpack.Instance;
        InventoryEquipped.Instance.AddItem(s);

        weaponController.ChangeWeaponTo(type);
    }

    /// <summary>
    /// Non-food items are ignored, and the stats change only after a unit is successfully consumed.
    /// </summary>
    public void Eat(ItemType type)
    {
        ItemStats item = ItemsSetup.Instance.itemsDictionary[type];
        if (item is FoodStats)
        {
            FoodStats food = item as FoodStats;
            if (ConsumeItem(type))
            {
                // ЛЭЧИМСЯ!
                playerData.ChangeStats(food.healingAmount, food.energyAmount, food.fulnessAmount, food.oxygenAmount, food.waterAmount);
                sndEat.Play();
            }
        }
    }

    /// <summary>
    /// Shows the clothing's sprite and type on the ArmoryItemSprite for its slot; a slot value not
    /// listed in the switch leaves every display unchanged.
    /// </summary>
    public void UpdateWear(ClothesStats clothes)
    {
        switch (clothes.slot)
        {
            case global::Slot.head:
                Head.SlotImage.sprite = clothes.inventoryItemSprite;
                Head.Type = clothes.type;
                break;
            case global::Slot.body:
                Body.SlotImage.sprite = clothes.inventoryItemSprite;
                Body.Type = clothes.type;
                break;
            case global::Slot.hand:
                Hands.SlotImage.sprite = clothes.inventoryItemSprite;
                Hands.Type = clothes.type;
                break;
            case global::Slot.lags:
                Lags.SlotImage.sprite = clothes.inventoryItemSprite;
                Lags.Type = clothes.type;
                break;
            case global::Slot.steps:
                Steps.SlotImage.sprite = clothes.inventoryItemSprite;
                Steps.Type = clothes.type;
                break;
        }
    }

    /// <summary>
    /// An occupied slot refuses the item without consuming it. Otherwise one unit is consumed, then
    /// recorded in Slots, displayed and applied to the max stats, in that order.
    /// </summary>
    public void Wear(ItemType type)
    {
        ItemStats item = ItemsSetup.Instance.itemsDictionary[type];
        if (item is ClothesStats)
        {
            ClothesStats clothes = item as ClothesStats;
            if (!Slots.ContainsKey(clothes.slot))
            {
                if (ConsumeItem(type))
                {
                    Slots.Add(clothes.slot, type);
                    UpdateWear(clothes);
                    playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf);
                }
            }
        }
    }

    /// <summary>
    /// Used on load: consumes nothing and requires the slot to be already recorded in Slots, which
    /// LoadAllItems does before calling this.
    /// </summary>
    public void LoadWear(ItemType type)
    {
        ItemStats item = ItemsSetup.Instance.itemsDictionary[type];
        if (item is ClothesStats)
        {
            ClothesStats clothes = item as ClothesStats;
            if (Slots.ContainsKey(clothes.slot))
            {
                UpdateWear(clothes);
                playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf);
            }
        }

    }
    /// <summary>
    /// Turning the intro on pauses the game, hides the game GUI and makes the joystick's first
    /// child image transparent; turning it off reverses each step and restores full opacity.
    /// </summary>
    public void SwitchIntro(bool on)
    {
        SetPause(!on);
        ScreenGameGUI.SetActive(!on);
        intro.SetActive(on);

        Color joyColor = Color.white;
        if (on)
        {
            joyColor.a = 0;
        }

        joy.transform.GetChild(0).GetComponent<Image>().color = joyColor;
    }

    /// <summary>
    /// The "tutor" key marks the tutorial as seen. On first run it is shown, the game is paused and
    /// the key is written; on later runs the game just unpauses.
    /// </summary>
    public void OpenTutor()
    {
        tutorOpened = PlayerPrefs.HasKey("tutor");
        if (tutorOpened)
        {
            SetPause(false);
        }
        else
        {
            tutor.SetActive(true);
            SetPause(true);
            tutorOpened = true;
            PlayerPrefs.SetString("tutor", "true");
        }
    }

    public void HideJOY()
    {
        joy.GetComponent<Canvas>().enabled = false;
        joystickImage.enabled = false;
    }

    public void ShowJOY()
    {
        joy.GetComponent<Canvas>().enabled = true;
        joystickImage.enabled = true;
    }

    public void LoadMission()
    {
        SwitchIntro(true);
        // Setting "tutor_" keeps Start from calling LoadMission on later launches.
        PlayerPrefs.SetInt("tutor_", 1);
    }

    /// <summary>
    /// Stores the player's money under "money" before leaving the scene, and restores timeScale
    /// because the menu may be opened while paused.
    /// </summary>
    public void LoadMenu()
    {
        FlurryAdapter.Instance.SetEvent("Tap Main Menu PW");
        PlayerPrefs.SetInt("money", playerController.money);
        Application.LoadLevel("menu");
        Time.timeScale = 1.0f;
    }
    /// <summary>
    /// DeleteAll wipes every saved key. Afterwards "tutor" is rewritten so the tutorial is skipped,
    /// and "Ads" so the next Start shows "replay". The reload is deferred through reloadPending,
    /// and Update loads the scene after 0.7 s of real time.
    /// </summary>
    public void Replay()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.DeleteKey("PPX");
        PlayerPrefs.DeleteKey("PPY");
        PlayerPrefs.DeleteKey("PPZ");
        PlayerPrefs.DeleteKey("PRX");
        PlayerPrefs.DeleteKey("PRY");
        PlayerPrefs.DeleteKey("PRZ");

        PlayerPrefs.DeleteKey("L1PX");
        PlayerPrefs.DeleteKey("L1PY");
        PlayerPrefs.DeleteKey("L1PZ");
        PlayerPrefs.DeleteKey("L1RX");
        PlayerPrefs.DeleteKey("L1RY");
        PlayerPrefs.DeleteKey("L1RZ");
        PlayerPrefs.DeleteKey("L2PX");
        PlayerPrefs.DeleteKey("L2PY");
        PlayerPrefs.DeleteKey("L2PZ");
        PlayerPrefs.DeleteKey("L2RX");
        PlayerPrefs.DeleteKey("L2RY");
        PlayerPrefs.DeleteKey("L2RZ");
        PlayerPrefs.DeleteKey("L3PX");
        PlayerPrefs.DeleteKey("L3PY");
        PlayerPrefs.DeleteKey("L3PZ");
        PlayerPrefs.DeleteKey("L3RX");
        PlayerPrefs.DeleteKey("L3RY");
        PlayerPrefs.DeleteKey("L3RZ");
        PlayerPrefs.DeleteKey("L4PX");
        PlayerPrefs.DeleteKey("L4PY");
        PlayerPrefs.DeleteKey("L4PZ");
        PlayerPrefs.DeleteKey("L4RX");
        PlayerPrefs.DeleteKey("L4RY");
        PlayerPrefs.DeleteKey("L4RZ");
        PlayerPrefs.DeleteKey("L5PX");
        PlayerPrefs.DeleteKey("L5PY");
        PlayerPrefs.DeleteKey("L5PZ");
        PlayerPrefs.DeleteKey("L5RX");
        PlayerPrefs.DeleteKey("L5RY");
        PlayerPrefs.DeleteKey("L5RZ");

        PlayerPrefs.DeleteKey("Day");

        if (!MissionCheck.Instance.Win)
        {
            PlayerPrefs.DeleteKey("scores");
            PlayerPrefs.DeleteKey("playerXP");
            PlayerPrefs.DeleteKey("playerLVL");
            MissionCheck.Instance.Win = false;
        }
        else
        {
            // On a win, MissionCheck.WinSave runs instead of the progress keys being cleared.
            MissionCheck.Instance.WinSave();
        }

        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
        {
            ClearItem(it);
        }

        FlurryAdapter.Instance.SetEvent("Tap Replay PW");
        PlayerPrefs.SetString("tutor", "true");
        PlayerPrefs.SetInt("Ads", 1);

        Debug.Log("DELETOOL");
        PlayerPrefs.SetInt("t", 1);
        reloadPending = true;
    }

    private void ClearItem(ItemType it)
    {
        PlayerPrefs.DeleteKey("item" + ((int)it).ToString());
    }

    /// <summary>
    /// timeScale 0 stops FixedUpdate, and with it playerData.UpdateStats, and freezes scaled timers
    /// such as the hide countdown. Unpausing also hides the save label.
    /// </summary>
    public void SetPause(bool on)
    {
        if (on)
        {
            Time.timeScale = 0;
            playerData.gameState = GameState.Pause;
            HideJOY();
        }
        else
        {
            Time.timeScale = 1;
            playerData.gameState = GameState.GameProcess;
            save.enabled = false;
            ShowJOY();
        }
    }

    public bool CanMakeBot()
    {
        return doMakeBots && botNum < botMax;
    }

    /// <summary>
    /// Keys are 1-based, so PMapa[0] pairs with "Mapa1"; only the key's presence matters, not its
    /// value.
    /// </summary>
    private void LoadPartsOfMap()
    {
        for (int i = 0; i < PMapa.Length; i++)
        {
            if (PlayerPrefs.HasKey("Mapa" + (i + 1).ToString()))
            {
                PMapa[i].SetActive(false);
            }
        }
    }

    public int lootINcase;
    public int maxIncase;

    /// <summary>
    /// Set by Replay and consumed in Update; the timer counts unscaled seconds toward the 0.7 s
    /// delay.
    /// </summary>
    bool reloadPending = false;
    float reloadTimer = 0;

	/// <summary>
	/// Unsubscribes the three handlers that Start attached to the static events, so a disabled or
	/// destroyed controller is no longer called from them.
	/// </summary>
	void OnDisable() {
        LANRIDORCheatGUI.OnAddMoney -= ChangeMoney;
        LANRIDORCheatGUI.OnWinLevel -= PlayerXPAdd;
        LANRIDORCheatGUI.OnClearPrefs -= Replay;
    }

    /// <summary>
    /// playerController must already be assigned in the inspector, since it receives the PlayerData
    /// here. The player and the builder are located by the object names "FPSController" and
    /// "Creator".
    /// </summary>
    void Awake()
    {
        playerData = GetComponent<PlayerData>();
        playerController.playerData = playerData;
        pltr = GameObject.Find("FPSController").GetComponent<Transform>();
        creator = GameObject.Find("Creator").GetComponent<Creator>();
        creatorTr = GameObject.Find("Creator").GetComponent<Transform>();
    }

    // First real UnityCall on scripts put on scene
    void Start()
    {
        // The order matters: fists are added and equipped before LoadAllItems, which skips Fists,
        // so they always take the first backpack slot.
        LANRIDORCheatGUI.OnAddMoney += ChangeMoney;
        LANRIDORCheatGUI.OnWinLevel += PlayerXPAdd;
        LANRIDORCheatGUI.OnClearPrefs += Replay;

        LoadStartingLoots();
        //IGS
        if (PlayerPrefs.GetInt("Ads", 0) == 1)
        {
            GBNHZshow.Instance.Show("replay");
        }

        // A "tutor_" value of 0 means the intro has not been shown yet.
        if (PlayerPrefs.GetInt("tutor_", 0) == 0)
        {
            LoadMission();
        }
        LoadAllItems();
        LoadPartsOfMap();
    }

    // The second real UnityCall
    void FixedUpdate()
    {
        playerData.UpdateStats();

        // Pressing P adds 1,000,000 to scores.
        if (Input.GetKeyDown(KeyCode.P))
        {
            scores += 1000000;
        }
    }

    /// <summary>
    /// Equip reads the backpack entry, so Fists must be looted before being equipped.
    /// </summary>
    void LoadStartingLoots()
    {
        LootTheItem(ItemType.Fists);
        Equip(ItemType.Fists);
    }
    // The third real UnityCall
    void Update()
    {
        AgreessionControl();

        // Unscaled time is used because Replay can run while timeScale is 0; scaled time would
        // never reach the 0.7 s delay.
        if (reloadPending)
        {
            reloadTimer += Time.unscaledDeltaTime;
            if (reloadTimer > 0.7f)
            {
                Application.LoadLevel("game");
                // Normal time is restored for the reloaded scene.
                Time.timeScale = 1.0f;
                reloadPending = false;
            }
        }
    }
}

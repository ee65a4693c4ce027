using UnityEngine;
using UnityEngine.UI;

public class MissionCheck : MonoBehaviour
{
    private static MissionCheck _instance;

    #region FieldsAndProperties
    /// <summary>
    /// point spawn for pow
    /// </summary>
    public GameObject[] spawnobjects;
    /// <summary>
    /// spawnpoints list
    /// </summary>
    public GameObject[] spawnPoints;
    /// <summary>
    /// spawnpoint count per spawn for generation
    /// </summary>
    public int[] pointCount;
    /// <summary>
    /// boss object
    /// </summary>
    public GameObject[] Boss;
    /// <summary>
    /// boss spawn location
    /// </summary>
    public GameObject BossLocation;
    public bool[] spawnsFree;
    /// <summary>
    /// text for mission
    /// </summary>
    public Text missionText;
    /// <summary>
    /// current lvl text
    /// </summary>
    public Text currentLvl;
    /// <summary>
    /// target object
    /// </summary>
    public GameObject boss;
    /// <summary>
    /// active treasure
    /// </summary>
    public GameObject Lock;
    /// <summary>
    /// pow count
    /// </summary>
    public int encounters;
    /// <summary>
    /// quantity of power points for treasure spawn
    /// </summary>
    public int encountersNeed;
    /// <summary>
    /// spawn boss
    /// </summary>
    public bool spawn;
    /// <summary>
    /// win panel
    /// </summary>
    public GameObject WinScreen;
    /// <summary>
    /// levelgameController
    /// </summary>
    public int GameLvl;
    /// <summary>
    /// is win?
    /// </summary>
    public bool Win;
    /// <summary>
    /// Singleton accessor.
    /// </summary>
    /// <value>The instance.</value>
    public static MissionCheck Instance
    {
        // Never returns null: if no MissionCheck is found, a new GameObject is created, whose
        // arrays are unset.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MissionCheck>();
                if (_instance == null)
                {
                    GameObject singletonGO = new GameObject("MissionCheck");
                    _instance = singletonGO.AddComponent<MissionCheck>();
                }
            }
            return _instance;
        }
    }
    #endregion

    #region Initilization
    /// <summary>
    /// reset spawns pos for mission and start values
    /// </summary>
    void Start()
    {
        // Object positions depend only on pointCount and encountersNeed, so they are placed before
        // saved progress loads.
        RespawnMissionObj();
        // Progress is restored from PlayerPrefs; GameLvl defaults to 1 when the key is missing.
        encounters = PlayerPrefs.GetInt("Encounter", 0);
        GameLvl = PlayerPrefs.GetInt("GameLVL", 1);
    }
    #endregion

    #region SaveSpawnLoad
    /// <summary>
    /// save score if win
    /// </summary>
    public void WinSave()
    {
        // GameLvl is written here, so a level raised by the treasure trigger persists only once
        // this runs.
        PlayerPrefs.SetInt("scores", GameController.Instance.scores);
        PlayerPrefs.SetInt("playerXP", GameController.Instance.playerXP);
        PlayerPrefs.SetInt("playerLVL", GameController.Instance.playerLVL);
        PlayerPrefs.SetInt("GameLVL", GameLvl);
    }
    /// <summary>
    /// Treats spawnPoints as consecutive groups, with group k holding pointCount[k] points, and
    /// places spawnobjects in order, one per group. spawnsFree gets the total point count, e.g.
    /// [3,4] gives 7.
    /// </summary>
    public void RespawnMissionObj()
    {
        int placed = 0;
        int pointTotal = 0;
        for (int i = 0; i < pointCount.Length; i++)
        {
            pointTotal += pointCount[i];
        }
        spawnsFree = new bool[pointTotal];
        int group, point, pointInGroup;
        group = 0;
        point = 0;
        pointInGroup = 0;
        // Places exactly encountersNeed objects, so spawnobjects and pointCount need at least that
        // many entries.
        while (placed < encountersNeed)
        {
            // Range(0,100) yields 0 to 99, so each point is accepted with 49 of 100 values.
            if (Random.Range(0, 100) > 50)
            {
                spawnobjects[group].transform.position = spawnPoints[point].transform.position;
                placed++;
                point -= pointInGroup;
                point += pointCount[group++];
                pointInGroup = 0;
                continue;
            }
            else if (pointInGroup == pointCount[group] - 1)
            {
                // Reached at the group's last point, so a placement happens even if every roll
                // failed.
                spawnobjects[group].transform.position = spawnPoints[point].transform.position;
                placed++;
                point -= pointInGroup;
                point += pointCount[group++];
                pointInGroup = 0;
                continue;
            }
            pointInGroup++;
            point++;
        }
    }
    public void SaveMission()
    {
    }
    #endregion

    #region Boss
    /// <summary>
    /// lets spawn boss
    /// </summary>
    public void LoadBoss()
    {
        // Runs every frame once the encounter goal is met. The target is activated, but the boss
        // spawns only within 100 units of BossLocation.
        missionText.text = "Find the treasure";
        if (!boss.activeSelf)
        {
            boss.SetActive(true);
        }
       
        if (!spawn)
        {
            if ((GameController.Instance.playerController.gameObject.transform.position - BossLocation.transform.position).magnitude < 100)
            {
                // The spawn flag set below makes this instantiate a single boss. The max is
                // exclusive, so any Boss entry can be picked.
                Instantiate(Boss[Random.RandomRange(0, Boss.Length)], BossLocation.transform.position, Quaternion.identity);
                Lock.SetActive(false);
                spawn = true;
            }
        }
    }
    #endregion

    #region Update
    void Update()
    {
        // Equality only, so a count above encountersNeed no longer calls LoadBoss.
        if (encounters == encountersNeed)
        {
            LoadBoss();
        }
    }
    #endregion
}

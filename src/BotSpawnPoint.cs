using UnityEngine;
using System.Collections.Generic;

public class BotSpawnPoint : MonoBehaviour
{
	Transform playerTransform, waterTransform;
	
	/// <summary>
	/// Тип появляющихся ботов
	/// </summary>
	public BotType Type;

	//объект бота
	public GameObject[] BotSpawns;
	public List<GameObject> bots;
	/// <summary>
	/// Shared by all spawn points; each point's Start clears it.
	/// </summary>
	private static List<GameObject> _bots;
	
	/// <summary>
	/// The public name of the player object.
	/// </summary>
	public string PlayerObjectName = "FPSController";

	/// <summary>
	/// The public name of the Water object.
	/// </summary>
	public string WaterObjectName = "WaterProDaytime";

	/// <summary>
	/// Gets or sets the bots, spawned.
	/// </summary>
	/// <value>The bots, spawned.</value>
	public static List<GameObject> Bots
	{
		get
		{
			if (_bots == null)
			{
				_bots = new List<GameObject>();
			}
			return _bots;
		}
	}

	int roll;
	
	/// <summary>
	/// Получает или задает максимальную дистанцию спавна
	/// </summary>
	/// <value>The max instance distance.</value>
	public float MaxInstanceDistance = 180;
	
	/// <summary>
	/// Получает или задает минимальную дистанцию скавна
	/// </summary>
	/// <value>The minimal instance distance.</value>
	public float MinInstanceDistance = 70;
	
	/// <summary>
	/// Ограничение числа создаваемых мобов на один спавн поинт
	/// </summary>
	public int MaxBotsInSpawnPoint = 7;
	
	/// <summary>
	/// Таймер на появление 
	/// </summary>
	public float Timer = 1;
	
	/// <summary>
	/// Вероятность в мирное появление
	/// </summary>
	public int RandomInstancePercent = 50;


	/// <summary>
	/// Префабы мобов наземная фауна
	/// </summary>
	public string[] PrefabNames = new string[]{ "BotBoar", "BotWolf", "BotBear" };
	
	public string[] FishPrefabNames = new string[]{"BotFish"};
	public string[] BirdPrefabNames = new string[]{"BotBird"}; 

	void Start()
	{
		// The mesh is removed so the point is invisible in play.
		Destroy(GetComponent<MeshRenderer>());
		Destroy(GetComponent<MeshFilter>());
		
		// Requires an object named PlayerObjectName in the scene, otherwise this throws.
		playerTransform = GameObject.Find(PlayerObjectName).transform;
		//нам нужен игрок, ибо мир вокруг нас
		
		if (GameObject.Find(WaterObjectName) != null)

			waterTransform = GameObject.Find(WaterObjectName).transform;
		//и нам нужен Water object, дабы заспавнить рыб

		//просто всё зануляем
		bots = new List<GameObject>();
		if (Bots.Count > 0)
			Bots.Clear();
		
		//если позиция этого объекта ниже водной поверхности - это группа рыб
		if (waterTransform != null)
		{
			// A point below the water surface becomes Fish, whatever Type was set in the
			// Inspector.
			if (transform.position.y < waterTransform.position.y)
			{
				//тогда это рыба!
				Type = BotType.Fish;
			}
		}
	}
	
	float distance;    //дистанция между нами и ...
	float nearestDistance;   //дистанция до ближайшего бота
	float spawnTimer;    //таймер для спавна
	GameObject bot;
	
	void Update()
	{
		//и нечего каждый фрейм мобов заспавнивать
		spawnTimer += Time.deltaTime;
		// One spawn attempt per Timer seconds, e.g. about once a second with Timer 1.
		if (spawnTimer > Timer)
		{
			spawnTimer = 0f;
			CreateBot(Type);
		}
	}
	
	void CreateBot(BotType type)
	{
		// Range(1,100) yields 1 to 99, so 50 passes 50 of 99 rolls.
		roll = Random.Range(1, 100);
		if (roll <= this.RandomInstancePercent)
		{
			distance = Vector3.Distance(playerTransform.position, transform.position);
			// Both bounds are exclusive: spawns happen only between 70 and 180 units from the
			// player by default.
			if (distance > MinInstanceDistance && distance < MaxInstanceDistance)
			{
				//ок место не рядом с игроком
				
				int count = bots.Count;//текущее кол-во мобов для этого спавна
				int sharedCount = Bots.Count; //для всех спавнов

				// The cap is checked against the shared static list, not this point's own bots.
				if (sharedCount < MaxBotsInSpawnPoint)
				{
					// Starts high so a point with no living bots passes the spacing check.
					nearestDistance = 99999; //ближайший моб
					for (int i = 0; i < count; i++)
					{
						//убитые мобы уничтожаются, их убираем из списка
						if (bots[i] != null)
						{
							distance = Vector3.Distance(bots[i].transform.position, transform.position);
							// Distances under 0.001 are ignored, so a bot exactly on the point
							// does not count as nearest.
							if (distance > 0.001f && distance < nearestDistance)
								nearestDistance = distance;
						}
						else
						{
							// Destroyed bots compare equal to null. Stepping i back after removal
							// keeps the next entry from being skipped.
							bots.RemoveAt(i);
							i--;
							count--;
						}
					}

				// Spawns only if the nearest tracked bot is more than 8 units from the point.
				if (nearestDistance > 8)
				{
					if (type == BotType.Fish)
						bot = Instantiate(Resources.Load("Bots/" + FishPrefabNames[Random.Range(0, FishPrefabNames.Length)]), new Vector3(transform.position.x, Random.Range(transform.position.y + 2f, -3f), transform.position.z), Quaternion.Euler(new Vector3(0f, Random.Range(0, 359), 0f))) as GameObject;
					else if (type == BotType.Random)
						bot = Instantiate(BotSpawns[Random.Range(0, BotSpawns.Length)], new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z), Quaternion.Euler(new Vector3(0f, Random.Range(0, 359), 0f)));
					else if (type == BotType.Bird)
						bot = Instantiate(Resources.Load("Bots/" + BirdPrefabNames[Random.Range(0, BirdPrefabNames.Length)]), new Vector3(transform.position.x, transform.position.y + Random.Range(5f, 10f), transform.position.z), Quaternion.Euler(new Vector3(0f, Random.Range(0, 359), 0f))) as GameObject;

					bot.transform.SetParent(transform);

					// Tracked for the spacing check and null cleanup above.
					bots.Add(bot);
					Bots.Add(bot);
				}
				}
			}
		}
	}
}

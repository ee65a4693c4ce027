/*
 * Drives one creature, and only while the game state is GameProcess. Update switches night vision
 * by time of day and despawns the bot when it is far away, drowned, or 3 seconds after it leaves a
 * botBorder. Every two seconds it may switch between Idle, Walk and Run. Within follow distance it
 * chases and attacks the player on a cooldown, or flees. When health reaches zero Update calls
 * Death, which sets isAlive false and awards score, XP and loot, and from then on Update only
 * counts down to destruction. ChangeState keeps legacy Animation or the Animator in step with
 * State. Every destruction path also removes the object from BotSpawnPoint.Bots.
 */
using UnityEngine;

public class BotController : MonoBehaviour {

    //Тип бота
    [Header("Тип бота")]
    public BotType Type;
    public GameObject BonusGameObject;
    /// <summary>
    /// Death passes each listed item to LootTheItem.
    /// </summary>
    public ItemType[] BonusItems = { ItemType.FriedMeat };
    
	//Состояния ботов
	public BotState State = BotState.Walk;
	/// <summary>
	/// Once health drops below maximum, Update turns Calm into Aggressive and Weak into Flee. The
	/// switch is one-way.
	/// </summary>
	public BotAggressiveness BehaviourType = BotAggressiveness.Aggressive;

    //Типы анимации
    [Header("Тип анимации")]
    public bool WithAnimation = false;
    public bool IsAnimation = false;
    public GameObject AnimationObject;

    //Параметры бота
    [Header("Настройка бота")]
    public int Scores = 50;
    public int HealthMax = 10;
    /// <summary>
    /// Awake sets this to HealthMax after level scaling, and GetHit keeps it at zero or above.
    /// </summary>
    public int HealthCurrent;
    public float MoveSpeed = 1f;
    public float WaterHeight = 0f;
    /// <summary>
    /// Distance to the player is measured from this object, not from the bot's own transform.
    /// Update reads it without a null check.
    /// </summary>
    public GameObject AttackingPlace; //Ячейка атакующего бота
    public float FarDistance = 120f;
    public float DistanceToFollow = 60f;
    public float DistanceToAttack = 2.2f;
    public float CurrentDistance = 0;

    //Атака бота
    public int Damage = 2;
    public float AttackTime = 1.5f;

    //Параметры умирающего бота
    public bool AddForceWhenBotDie = false;
    private bool isAlive = true;
    /// <summary>
    /// This is how many seconds Update waits after isAlive becomes false before destroying the bot.
    /// </summary>
    private float deadTimer = 1.5f;

    //Звуки
    [Header("Звуки Атаки/Урона/Смерти")]
    public AudioClip SoundAttack;
    public AudioClip SoundGetHit;
    public AudioClip SoundDeath;
    private bool hasSound = false;

    //Внутренние переменные ИИ
    private float runSpeed = 0f;
    public GameObject NightVision;
    private float turnSpeed = 0f;
    private bool canAttack = true;
    private float attackTimer = 0f;
    /// <summary>
    /// While this is above zero, random state switching and chasing or fleeing are skipped. Water,
    /// other triggers and collisions set it when the bot turns away.
    /// </summary>
    private float turnAwayTimer; //Для разворота ИИ бота
    private float stateTimer; //Для смены состояний ИИ бота
    private Transform playerTransform; //Трансформ игрока
    private Quaternion savedRotation; //Кватернион для дальнейших расчетов ротации
    /// <summary>
    /// A negative value means the timer is off. Leaving a botBorder sets it to 0, after which it
    /// grows by deltaTime, and above 3 the bot is destroyed.
    /// </summary>
    private float despawnTimer = -1f; //Таймер для уничтожения ИИ
    private AudioSource sound; //Компонент аудио
    private Animator animator;
    private Animation animation;
    private Rigidbody rb;
    private Vector3 startPosition;

    // Use this for initialization
    void Awake () {
        // Health scales with the mission level: GameLvl 2 with HealthMax 10 gives 16.
        HealthMax += MissionCheck.Instance.GameLvl * 3;
        HealthCurrent = HealthMax;
		playerTransform = GameController.Instance.pltr;
		savedRotation = transform.rotation;
		sound = GetComponent<AudioSource>();
        // All three clips are needed. If any one is missing, PlaySound does nothing at all.
        if (SoundAttack != null && SoundDeath  != null && SoundGetHit != null){ hasSound = true; }
        // IsAnimation selects legacy Animation over the Animator. Both paths need WithAnimation
        // and an AnimationObject.
        if (WithAnimation && IsAnimation) {
            animation = AnimationObject.GetComponent<Animation> ();
        } else if (WithAnimation) {
            animator = AnimationObject.GetComponent<Animator> ();
        }
		rb = GetComponent<Rigidbody>();
		startPosition = transform.position;
	}

	void OnEnable(){
		State = BotState.Walk;
		if (WithAnimation) {
            if(IsAnimation){
                animation.CrossFade("Walk");
            }else{
                animator.SetInteger("State",(int)State);
            }
		}
		ChangeState(BotState.Walk);
		// Wandering moves at half MoveSpeed, while chasing and fleeing set runSpeed to the full
		// MoveSpeed.
		runSpeed = MoveSpeed / 2f;
	}
	
	/// <summary>
	/// This sets State and the matching animation. Walk and Run also roll a new turn rate in
	/// degrees per second. Idle and Attack keep the old rate, but Update only moves and turns the
	/// bot in Walk or Run.
	/// </summary>
	private void ChangeState(BotState state){
		State = state;
		if (WithAnimation) {
			if (State == BotState.Idle) {
                if (IsAnimation) {
                    animation.CrossFade ("Idle");
                } else {
                    animator.SetInteger ("State", (int)State);
                    animator.SetFloat ("Speed", 0f);
                }
			} else if (State == BotState.Walk) {
                if (IsAnimation) {
                    animation.CrossFade ("Walk");
                } else {
                    animator.SetInteger ("State", (int)State);
                    animator.SetFloat ("Speed", 0.5f);
                }
				turnSpeed = Random.Range(-45f, 45f);
			} else if (State == BotState.Run) {
                if (IsAnimation) {
                    animation.CrossFade ("Run");
                } else {
                    animator.SetInteger ("State", (int)State);
                    animator.SetFloat ("Speed", 1f);
                }
				turnSpeed = Random.Range(-65f, 65f);
			} else if (State == BotState.Attack) {
                if (IsAnimation) {
                    // Attack uses Play rather than CrossFade, so the clip restarts at once.
                    animation.Play ("Attack");
                } else {
                    animator.SetInteger ("State", (int)State);
                    animator.SetFloat ("Speed", 0f);
                }
            } else if (State == BotState.Death) {
                if (IsAnimation) {
                    animation.CrossFade ("Death");
                } else {
                    animator.SetInteger ("State", (int)State);
                    animator.SetFloat ("Speed", 0f);
                }
            }
		} else {				
			// Without animation, only the turn rate is updated.
			if (State == BotState.Walk) {
				turnSpeed = Random.Range(-45f, 45f);
			} else if (State == BotState.Run) {
				turnSpeed = Random.Range(-65f, 65f);
            }
		}
    }
	
	// Update is called once per frame
	void Update () {
        if (GameController.Instance.playerData.gameState == GameController.GameState.GameProcess){
			if(isAlive){
				// The NightVision object is switched off while time is above 0.5 and on otherwise.
				// SetActive is only called when the state actually changes.
				if (DayNightSurvival.Instance.time > 0.5) {
					if (NightVision != null) {
						if (NightVision.activeSelf) {
							NightVision.SetActive (false);
						}
					}
				} else {
					if (NightVision != null) {
						if (!NightVision.activeSelf) {
							NightVision.SetActive (true);
						}
					}
				}
				
				if(HealthCurrent > 0){
                    // A negative timer stays as it is, and only a started timer counts up.
                    despawnTimer = despawnTimer < 0 ? despawnTimer : despawnTimer + Time.deltaTime;
					if(despawnTimer > 3){
						if(BotSpawnPoint.Bots.Contains(this.gameObject)){
							BotSpawnPoint.Bots.Remove(this.gameObject);
						}
						Destroy(gameObject);
					}

					CurrentDistance = Vector3.Distance(GameController.Instance.pltr.position, AttackingPlace.transform.position);
					if(CurrentDistance > FarDistance){
						if(BotSpawnPoint.Bots.Contains(this.gameObject)){
							BotSpawnPoint.Bots.Remove(this.gameObject);
						}
						Destroy(gameObject);
					}
					// Any damage at all triggers the change: health 15 of 16 is enough.
					if (HealthCurrent < HealthMax) {
						if (BehaviourType == BotAggressiveness.Calm) {
							BehaviourType = BotAggressiveness.Aggressive;
						} else if (BehaviourType == BotAggressiveness.Weak) {
							BehaviourType = BotAggressiveness.Flee;
						}
					}

					if (State == BotState.Run) {
						transform.rotation = Quaternion.Euler(
							new Vector3(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0));
						// Run moves 4.5 × runSpeed per second and Walk 2.5 ×. While wandering with
						// MoveSpeed 1, runSpeed is 0.5, giving 2.25 and 1.25 units per second.
						transform.position += transform.forward * runSpeed * 4.5f * Time.deltaTime;
					} else if (State == BotState.Walk) {
						transform.rotation = Quaternion.Euler(
							new Vector3(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0));
						transform.position += transform.forward * runSpeed * 2.5f * Time.deltaTime;
					}

					// Clamping to exactly 0 lets the equality test below succeed.
					turnAwayTimer = turnAwayTimer <= 0 ? 0 : turnAwayTimer - Time.deltaTime;
					if (turnAwayTimer == 0) {
						stateTimer += Time.deltaTime;
						if (stateTimer > 2) {
							stateTimer = 0;
							// The integer range gives 0 to 9. Only 1, 2 and 3 change state, so
							// each two-second check keeps the current state 70% of the time. Roll
							// 1 gives Idle for Animal bots and Walk for all others.
							int roll = Random.Range (0, 10);
						
							if (roll == 1) {
								if (Type != BotType.Animal) {
									ChangeState (BotState.Walk);
								} else {
									ChangeState (BotState.Idle);
								}
							} else if (roll == 2) {
								ChangeState (BotState.Run);
							} else if (roll == 3) {
								ChangeState (BotState.Walk);
							}
						}
					
						// Chasing and fleeing are checked only while no turn-away is running.
						// Outside follow range the final else just sets full speed.
						if(CurrentDistance < DistanceToFollow){									
							if(BehaviourType == BotAggressiveness.Aggressive){

                                //Ускоренное перемещение
		                        runSpeed = MoveSpeed;

                                //Движение для рыбы сложнее
		                        if (Type == BotType.Fish) {
                                    // A fish more than 1 unit above or below the player, and
                                    // farther than twice the attack distance, is pushed toward the
                                    // player's height. Force is scaled by deltaTime. It only turns
                                    // toward the player once the heights are within 1 unit.
                                    if (Mathf.Abs(transform.position.y - playerTransform.position.y) > 1) {
                                        if (CurrentDistance > DistanceToAttack * 2) {
                                            if (transform.position.y > playerTransform.position.y - 0.5f) {                                            
                                                rb.AddForce(new Vector3(0, -100 * Time.deltaTime, 0));
                                            } else {
                                                rb.AddForce(new Vector3(0, 100 * Time.deltaTime, 0));
                                            }
                                        }
                                    } else {
                                        if (CurrentDistance > DistanceToAttack * 2) {
                                            transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up);                                       
                                        }
                                    }
                                } else {
                                    //Движение по ходу игрока для других ботов
                                    transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up);                                    
                                }

                                //Не уходит в наклон Null
                                savedRotation = transform.rotation;
                                // Only yaw is kept, so the bot does not tilt toward a player
                                // standing higher or lower.
                                transform.rotation = Quaternion.Euler(new Vector3(0, savedRotation.eulerAngles.y, 0));

				                //Таймер атаки
				                attackTimer = attackTimer <= 0 ? 0 : attackTimer - Time.deltaTime;
                                // The attack is allowed only once the cooldown has reached zero.
                                // Each attack resets it to AttackTime, so with 1.5 the player is
                                // hit at most every 1.5 seconds while in range.
                                canAttack = attackTimer == 0;

                                //Атакуем игрока, если может и не атакует ничего кроме него
                                if (canAttack) {
				                   if(CurrentDistance < DistanceToAttack){
                                        PlaySound (SoundAttack);
					                    ChangeState (BotState.Attack);
					                    canAttack = false;
					                    attackTimer = AttackTime;
					                    // Damage is applied straight away, with no hit test beyond
					                    // the distance check.
					                    GameController.Instance.playerData.ChangeHealth(-Damage);
				                    }else if(State == BotState.Attack || State == BotState.Idle){
					                    // Out of reach, an attacking or idle bot goes back to
					                    // Walk.
					                    ChangeState(BotState.Walk);
				                    }
                                }

				                //Стоим перед игроком, если уже лезем на него
				                if(CurrentDistance < DistanceToAttack * 0.5f){
					                // Within half the attack distance the bot stands still: with
					                // 2.2 it stops inside 1.1 units.
					                runSpeed = 0f;
				                }else{
					                runSpeed = MoveSpeed;
				                }

				            }else if(CurrentDistance < DistanceToFollow && BehaviourType == BotAggressiveness.Flee){
                                //Не уходит в наклон Null
                                transform.rotation = Quaternion.Euler(new Vector3(0, savedRotation.eulerAngles.y, 0));
				                transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up);

                                //Меняем вектор на обратный
                                savedRotation = transform.rotation;
				                // The bot first faces the player, then adds 180 degrees to its
				                // yaw, so it runs directly away.
				                transform.rotation = Quaternion.Euler(new Vector3(0, savedRotation.eulerAngles.y + 180, 0));

                                runSpeed = MoveSpeed;

                            } else {
					            // Reached by Calm, Weak and other non-chasing bots within range,
					            // and by every bot outside follow range.
					            runSpeed = MoveSpeed;
				            }

			            }

			            // Non-fish bots are destroyed once they fall 2.5 below WaterHeight. Fish
			            // are clamped so they never rise above it.
			            if (Type != BotType.Fish) {                            
                            //Уничтожаем бота, если он утонул
				            if(transform.position.y < WaterHeight-2.5f){
					            if(BotSpawnPoint.Bots.Contains(this.gameObject)){
						            BotSpawnPoint.Bots.Remove(this.gameObject);
					            }
					            Destroy(gameObject);
				            }
			            } else {
                            //Выравниваем его, чтобы не улетал вверх
				            if(transform.position.y > WaterHeight){
					            transform.position = new Vector3(transform.position.x, WaterHeight, transform.position.z);
				            }				
			            }					
		            }
		        }else{
			        // Death runs only once, because it sets isAlive false and Update then takes
			        // the DelayedDestroy branch.
			        Death();
		        }
            }else{
				DelayedDestroy ();
			}
		}
	}

    //Звуки
    private void PlaySound(AudioClip clip) {
        if (hasSound) {
            // The clip is reassigned only when its name differs from the one already loaded.
            if(sound.clip == null || sound.clip.name != clip.name){
                sound.clip = clip;
            }            
            sound.Play ();
        }
    }


    //Смерть поведения бота
    private void Death(){
		isAlive = false;
		// Score and XP both increase by Scores, and the kill is reported with this object's name
		// as its value.
		GameController.Instance.AddBotCounter();
		GameController.Instance.scores += Scores;
		GameController.Instance.PlayerXPAdd(Scores);
		GameObject.Find("GBNFlurry").GetComponent<GBNFlurry>().pSetEventKeyVal("KillAnimal", gameObject.name);
        foreach (var item in BonusItems) {
            GameController.Instance.LootTheItem(item);
        }
        if(BonusGameObject != null) {
            Instantiate(BonusGameObject, transform.position, Quaternion.identity);
        }
		// Gravity is switched on so the body falls.
		this.GetComponent<Rigidbody>().useGravity =  true;
		State = BotState.Death;
        if (hasSound) {
            PlaySound (SoundDeath);
        }
        if (AddForceWhenBotDie) {
            // All constraints are released and the bot is tossed up and spun. This happens only
            // when AddForceWhenBotDie is set.
            this.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
            this.GetComponent<Rigidbody> ().AddForce (0, 100, 0); 
            this.GetComponent<Rigidbody> ().AddTorque (200,100,375);

        }
        if (WithAnimation) {
            if(IsAnimation){
                animation.CrossFade("Death");
            }else{
                animator.SetInteger("State",(int)State);
            }
        }

    }
        

	//Получение урона
	public void GetHit(int dmg){
		// Health is clamped at zero. Death itself runs on the next Update, once the HealthCurrent
		// > 0 test fails.
		HealthCurrent -= dmg;
        if (HealthCurrent < 0) {
            HealthCurrent = 0;
        }
        PlaySound (SoundGetHit);
	}

	//Задержка перед удалением бота после зачистки миссии
	private void DelayedDestroy(){
		// With deadTimer 1.5 the bot is destroyed about 1.5 seconds later. Nothing counts while
		// the game is out of GameProcess.
		deadTimer -= Time.deltaTime;
		if(deadTimer < 0){
			if(BotSpawnPoint.Bots.Contains(this.gameObject))
				BotSpawnPoint.Bots.Remove(this.gameObject);
			Destroy(gameObject);
		}
	}

	private void OnTriggerEnter(Collider col){
		if (col.tag != "Player") {
			if (HealthCurrent > 0) {
				// A non-fish bot that enters a trigger named WATER turns 180 degrees and skips
				// decisions for 5 seconds. Other triggers turn away only bots without animation
				// that are not Animal, by 180 ± 50 degrees for 10 seconds.
				if (col.name == "WATER" && Type != BotType.Fish) {
					turnAwayTimer = 5f;
					turnSpeed = 0;
					//Уходим от воды
					savedRotation = transform.rotation;
					transform.rotation = Quaternion.Euler (new Vector3 (0, savedRotation.eulerAngles.y + 180, 0));
				} else {
					if (WithAnimation == false) {
						if (Type != BotType.Animal) {
							turnAwayTimer = 10f;
							turnSpeed = 0;
							//Обходим любой триггер
							savedRotation = transform.rotation;
							transform.rotation = Quaternion.Euler (new Vector3 (0, savedRotation.eulerAngles.y + 180 + Random.Range (-50, 50), 0));
						}
					}
				}
			}
		}
	}


	private void OnTriggerExit(Collider col) {
 	    if (col.tag != "Player") {
			if (HealthCurrent > 0) {
				// Leaving a botBorder starts the 3-second despawn countdown in Update. This does
				// not apply to fish.
				if (col.tag == "botBorder" && Type != BotType.Fish) {
					despawnTimer = 0;
				}
			}
		}
	}


	private void OnCollisionEnter(Collision col){
		if (!WithAnimation) {
			if (Type != BotType.Animal) {
				// A new turn happens only when no turn-away is running, so repeated contacts do
				// not flip the bot back and forth.
				if (turnAwayTimer == 0f) {
					turnAwayTimer = 3f;
					turnSpeed = 0;
					//Избегаем столкновения - обходим
					savedRotation = transform.rotation;
					transform.rotation = Quaternion.Euler (new Vector3 (0, savedRotation.eulerAngles.y + 180 + Random.Range (-50, 50), 0));
				}
			}
		}
	}

    /// <summary>
    /// Passing false sends Update into the DelayedDestroy branch without running Death. Passing
    /// true resumes normal behaviour.
    /// </summary>
    public void SetActive(bool on) {
        isAlive = on;
    }
}

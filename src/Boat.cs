/*
 * Lets the player ride a boat. Entering its trigger while timer is zero seats the player: gravity
 * and head bob are switched off, the step sound is muted and the exit button is shown and pointed
 * at this boat. While the player is seated, FixedUpdate pushes and turns the rigidbody from the
 * input axes, and Update pins the player 0.3 units above the boat each frame. SetInBoatFalse,
 * reached through BoatBtn, reverses these steps and starts a 5-second timer during which the
 * trigger cannot seat the player again.
 */
using FyberPlugin;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.FirstPerson;

public class Boat : MonoBehaviour
{
    /// <summary>
    /// This is a re-entry cooldown in seconds. Seating needs it to be exactly zero, and Update
    /// clamps it to zero once it runs out.
    /// </summary>
    public float timer = 0;

    //Параметры движения
    public float speed;
    public float speedRot;

    //Параметры для взаимодействия и рассчета положения транспорта в мире
    private Rigidbody rb;

    //Позиция игрока
    public Transform pltr;

    //Сел ли игрок в лодку
    public bool inBoat = false;

    //Кнопка покинуть лодку
    public GameObject btn;

    //Источник звука игрока
    private AudioSource sndSteps;


    //Метод, вызываемый из родительского скрипта для отключения лодки
    public void SetInBoatFalse(){
        // Five seconds must pass before touching the trigger can seat the player again.
        timer = 5f;
        inBoat = false;
        pltr.GetComponent<Rigidbody>().useGravity = true;
        pltr.GetComponent<FirstPersonController>().m_UseHeadBob = true;
        btn = FindObjectOfType<BoatBtn>().gameObject;
        // Scale zero hides the button but leaves it active, so FindObjectOfType can still find it
        // later.
        btn.transform.localScale = new Vector3(0, 0, 0);
        sndSteps.volume = 1;
        GameController.Instance.playerController.inboat = false;
    }

    void Awake(){
        pltr = GameObject.Find("FPSController").transform;
        sndSteps = GameObject.Find("FPSController").GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody>();
    }

    void Start()
    {
        btn =  FindObjectOfType<BoatBtn>().gameObject;
    }

    void OnTriggerEnter(Collider col) {
        // Only the Player tag counts, and only when the cooldown has ended.
        if (col.CompareTag("Player") && timer == 0) {
            inBoat = true;
            GameController.Instance.playerController.inboat = true;
            sndSteps.volume = 0;
            pltr.GetComponent<Rigidbody>().useGravity = false;
            pltr.GetComponent<FirstPersonController>().m_UseHeadBob = false;
            btn.transform.localScale = new Vector3(1, 1, 1);
            // The player's yaw is matched to the boat's yaw, while the player's pitch and roll are
            // kept.
            pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
            btn.GetComponent<BoatBtn>().boat = gameObject;
        }
    }

    void FixedUpdate() {
        if (inBoat) {
            // The 0.3 dead zone ignores small axis values. Force is scaled by the signed axis, so
            // pulling back drives the boat in reverse.
            if (Mathf.Abs(CrossPlatformInputManager.GetAxis("Vertical")) > 0.3f){
                pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
                rb.AddForce(transform.forward * speed * CrossPlatformInputManager.GetAxis("Vertical"));
            }

            if (Mathf.Abs(CrossPlatformInputManager.GetAxis("Horizontal")) > 0.3f){
                pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
                // Torque around the boat's up axis turns it. The player's yaw is re-synced each
                // step so the view follows the turn.
                rb.AddTorque(transform.up * speedRot * CrossPlatformInputManager.GetAxis("Horizontal"));
            }
        }
    }

    //Обновление, повторяемое через каждый кадр
    void Update()
    {
        if(timer > 0){
            timer -= Time.deltaTime;
        }else{
            timer = 0;
        }

        //Фиксация игрока и его положения
        if(inBoat){            
            // Position is overwritten every frame instead of parenting the player to the boat.
            pltr.position =  transform.position + new Vector3(0, 0.3f, 0);  
        }
    }	
}

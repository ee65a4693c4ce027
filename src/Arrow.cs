/*
 * Holds an arrow under a bow object until Shoot fires it. Shoot aims the parent at the nearest
 * raycast hit that is not a rigidbody tagged Player, detaches the arrow, destroys the bow object
 * and switches physics on. The first collision after the arming delay damages a BotController on
 * an Animal-tagged object, parents the arrow to what it hit and freezes it. From then on Update
 * counts down destroyTimer and destroys the arrow when it runs out.
 */
using UnityEngine;
using System.Linq;

public class Arrow : MonoBehaviour {

    public Collider coll;
    public Rigidbody rbody;
    public ConstantForce force;
    public GameObject parentObject;
    public bool hasHit = false;
    public Vector3 targetPosition;

    public int damage = 20;
    public float destroyTimer = 10f;
    /// <summary>
    /// Collisions are ignored until Update has counted this below zero, about 0.3 seconds after
    /// Awake.
    /// </summary>
    private float armingDelay = 0.3f;
    // Use this for initialization
  
    void Awake()
    {
        armingDelay = 0.3f;
        coll = GetComponent<Collider>();
        rbody = GetComponent<Rigidbody>();
        force = GetComponent<ConstantForce>();
        // Awake needs a parent, because transform.parent.gameObject throws when the arrow has
        // none.
        parentObject = transform.parent.gameObject;
    }


	// Update is called once per frame
	void Update () {
        armingDelay -= Time.deltaTime;
	    if (hasHit)
        {
            // The countdown runs only after a hit, so an arrow that never collides is not
            // destroyed here.
            destroyTimer -= Time.deltaTime;
            if (destroyTimer <= 0)
                Destroy(gameObject);
        }
	}


    //Выстрел
    public void Shoot() {
        Transform camTransform = Camera.main.transform;
        //Плучаем все объекты на которые мы попали      
        var hitArray = Physics.RaycastAll(camTransform.position, camTransform.forward, 500f).OrderBy(h => h.distance);
        //Плучаем первый попавшийся объект, игнорируя игркоа
        var hit = hitArray.FirstOrDefault(h => h.rigidbody == null || !h.rigidbody.CompareTag("Player"));
        //Если мы куда-то попали
        if (hit.collider != null)
        {
            //Выставляем трансформ базового игрового объекта(лук) на основе того, куда ты попал
            transform.parent.LookAt(hit.point);
            //Debug - линия, по которой можно отследить, куда именно ты попал
            Debug.DrawLine(camTransform.position, hit.point, Color.red,2f);
        }
        
        // The arrow is detached first, so destroying the former parent on the next line does not
        // take the arrow with it.
        transform.parent = null;
        Destroy(parentObject);
        coll.enabled = true;
        force.enabled = true;
        rbody.isKinematic = false;
        rbody.interpolation = RigidbodyInterpolation.Interpolate;
    }


    public void OnCollisionEnter(Collision other)
    {
        if(armingDelay < 0){
            if (other.gameObject.tag == "Animal")
            {
                BotController bot = other.gameObject.GetComponent<BotController>();
                if(bot != null)
                {
                    // The integer Random.Range excludes its upper bound, so damage 20 deals 10 to
                    // 19.
                    int dmg = Random.Range(damage / 2, damage);
                    bot.GetHit(dmg);
                    Debug.Log("Animal " + other.gameObject.name + " suffers " + dmg + " damage");
                    // Parenting to the bot makes the stuck arrow move with it.
                    transform.parent = bot.transform;
                }
            }
            else
            {
                transform.parent = other.transform;
            
            }

            Debug.Log("Arrow has hit");

            // Setting hasHit starts the destroy countdown in Update.
            hasHit = true;
            coll.enabled = false;
            force.enabled = false;
            rbody.velocity = Vector3.zero;
            rbody.isKinematic = true;
        }
    }
}

/*
 * A collectible map piece that bobs in place. When the player touches it, it plays a sound, shows
 * the map, adds one encounter to MissionCheck and saves progress in PlayerPrefs.
 */
using UnityEngine;

public class PartOfMap : MonoBehaviour
{
    private float elapsed, startY;
    public int iPart;
    public GameObject mapa, partmapa;
    public AudioSource coin;
    void Awake()
    {
        startY = transform.position.y;
        // A piece whose key for this iPart was saved earlier is hidden at load.
        if (PlayerPrefs.HasKey("Mapa"+iPart.ToString()))
        {
            gameObject.SetActive(false);
        }
    }
    void Update()
    {
        elapsed += Time.deltaTime;
        // Moves up and down by at most 0.15 units around the starting height.
        transform.position = new Vector3(transform.position.x, startY + Mathf.Sin(elapsed * 7f) * 0.15f, transform.position.z);
    }
    void OnTriggerEnter(Collider col)
    {
		if(col.CompareTag("Player"))
        {
            coin.Play();
			mapa.SetActive (true);
			MissionCheck.Instance.encounters++;
           PlayerPrefs.SetInt("Encounter", MissionCheck.Instance.encounters);
            PlayerPrefs.SetInt("Mapa" + iPart.ToString(), 1);
            partmapa.SetActive(false);
            Destroy(this.gameObject);
        }        
    }
}

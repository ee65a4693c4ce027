/*
 * Starts hidden at scale zero. SkipBoat forwards to whichever boat last seated the player and set
 * itself in boat.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoatBtn : MonoBehaviour
{
  
    public GameObject boat;   

    // Use this for initialization
    private void Awake()
    {
        GetComponent<Image>().transform.localScale = new Vector3(0, 0, 0);
    }

    public void SkipBoat()
    {
        if (boat != null)
        {
            boat.GetComponent<Boat>().SetInBoatFalse();
        }
    }
}

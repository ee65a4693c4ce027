using UnityEngine;

public class MissionEncounter_Tresure : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// win trigger 
    /// increase lvl
    /// save score
    /// show wimpanel
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        // Every entry by a Player-tagged collider adds 5000 score and one level.
        if (other.tag == "Player")
        {
            FlurryAdapter.Instance.SetEvent("Win Level");
            MissionCheck.Instance.Win = true;
            MissionCheck.Instance.WinScreen.SetActive(true);
            GameController.Instance.SetPause(true);
            GameController.Instance.scores += 5000;
            // Kept in memory only until MissionCheck.WinSave writes it to PlayerPrefs.
            MissionCheck.Instance.GameLvl++;
            GBNHZshow.Instance.Show("win");
        }
    }
}

/*
 * Player state and reactions. It loads money from PlayerPrefs, plays a sound and passes damage to
 * playerData, and writes ammo labels. Every 20th frame it drains energy while the player moves in
 * water outside a boat. It tracks water and loot triggers. Death and Win stop play by setting
 * isActive and a time scale of zero and show an end screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerController : MonoBehaviour
{
    public AudioSource getHitSound;

    public bool isActive = false;

    public int money;
    public Text[] wtxt;
    WeaponController weaponController;

    public PlayerData playerData;

    private bool inWater;
    public float weight;
    public FirstPersonController fps;

    public bool inboat;


    void Start()
    {
        isActive = true;
        weaponController = GetComponent<WeaponController>();
        // Without a saved "money" key the player starts with 300.
        money = PlayerPrefs.HasKey("money") ? PlayerPrefs.GetInt("money") : 300;
        UpdateScore();
    }

    public void GetHit(int damage)
    {
        getHitSound.Play();
        playerData.ChangeHealth(-damage);
    }

    public void UpdMissionGUI()
    {
    }

    public void UpdateScore()
    {
    }

    /// <summary>
    /// Waits a quarter second, then fills all seven labels, so wtxt and weaponController.weapons
    /// need at least seven entries. Each label reads rounds in magazine over magazines times size:
    /// 12 in the magazine and 3 magazines of 30 show "12/90".
    /// </summary>
    System.Collections.IEnumerator UpdateWGUIALL()
    {
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < 7; i++)
        {
            wtxt[i].text = weaponController.weapons[i].bulletsInMag.ToString() +
                    "/" + (weaponController.weapons[i].bulletsMag * weaponController.weapons[i].bulletsMagSize).ToString();
        }
    }

    public void UpdateWGUI()
    {
        // The label reads rounds in the magazine over magazines times magazine size, for the
        // current weapon only.
        wtxt[weaponController.currentWeaponId].text = weaponController.weapons[weaponController.currentWeaponId].bulletsInMag.ToString() +
                "/" + (weaponController.weapons[weaponController.currentWeaponId].bulletsMag * weaponController.weapons[weaponController.currentWeaponId].bulletsMagSize).ToString();
    }

    private void Update()
    {
        // Runs the mission update and the water check on one frame in twenty.
        if (Time.frameCount % 20 == 0)
        {
            UpdateMissionGUI();
            WaterSlowUpd();
        }
    }

    public void UpdateMissionGUI()
    {
    }

    public void Death()
    {
        isActive = false;
        FlurryAdapter.Instance.SetEvent("Death");
        FlurryAdapter.Instance.SetEvent("Lose Level");
        // With a value of 100 from GetDelay and 250 scores: 100 + 100 * (250 / 100) = 100 + 200 =
        // 300, the next multiple above the current scores. A value of zero would divide by zero.
        GameController.Instance.scoresToNewLife = (int)GBNHZinit.GetDelay("reward0") + (int)GBNHZinit.GetDelay("reward0") * (GameController.Instance.scores / (int)GBNHZinit.GetDelay("reward0"));
        GameController.Instance.textToNewLife.text = GameController.Instance.scoresToNewLife.ToString();
        Debug.LogWarning("YOU DIE!");
        GameObject.Find("sndDie").GetComponent<AudioSource>().Play();
        // Lose shows the lose screen and freezes time after the event and sound above.
        Lose();
        
    }

    public void HideGameGUI()
    {
        GameObject.Find("Game").SetActive(false);
    }

    public void Win()
    {
        isActive = false;
        Debug.LogWarning("YOU WIN!");
        GameController.Instance.ScreenWin.SetActive(true);
        GameController.Instance.HideJOY();
        // A time scale of zero stops physics and scaled time until something resets it.
        Time.timeScale = 0f;
    }

    public void Lose()
    {
        isActive = false;
        GameController.Instance.ScreenLose.SetActive(true);
        GameController.Instance.HideJOY();
        Time.timeScale = 0f;
    }

    public void StopAll()
    {
    }
    public void StartAll()
    {
    }

    public void WaterSlowUpd()
    {
        if (!inboat && inWater)
        {
            // Energy drops by weight on each check while the character controller is moving.
            if (fps.m_CharacterController.velocity.sqrMagnitude > 0)
            {
                GameController.Instance.playerData.ChangeEnergy(-weight);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            inWater = true;
        }
        // Contact with loot is reported with true on entry and false on exit, so GameController
        // can track what is in reach.
        if (other.CompareTag("Loot")) GameController.Instance.ProcessLoot(other, true);
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            inWater = false;
        }
        if (other.CompareTag("Loot")) GameController.Instance.ProcessLoot(other, false);
    }

}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is created for sleeping function
/// </summary>
public class Sleeping : MonoBehaviour {

    public DayNightSurvival daynight;
    public GameObject textSleeping;
    public Image faderBlack1;
    public Image faderBlack2;

    public float timer = 0;
    bool recoverPending;
    float brightness;

    /// <summary>
    /// Requires GameController.Instance and its sleep UI fields to be set before this Awake.
    /// </summary>
    void Awake()
    {
        timer = 0;
        daynight = GameController.Instance.daynight;
        textSleeping = GameController.Instance.textSleeping;

        faderBlack1 = GameController.Instance.faderBlack1;
        faderBlack2 = GameController.Instance.faderBlack2;
    }

    public void Sleeeep()            // player use the bed
    {
        // Six-second sequence driven by Update.
        timer = 6;
        textSleeping.SetActive(true);
        GameController.Instance.HideJOY();
        GameController.Instance.btnSleep.SetActive(false);
        // Lets the recovery step run once per sleep.
        recoverPending = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // The sleep button shows only while the player is inside the bed trigger.
            GameController.Instance.btnSleep.SetActive(true);
            GameController.Instance.bbed = this;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameController.Instance.btnSleep.SetActive(false);
        }
    }

	void Update () {
        // when player used bed
		if (timer > 0)
        {
            // reduce time 
            timer -= Time.deltaTime;
            // fade screen
            brightness = Mathf.Abs(timer - 3) - 1;
            // With brightness = |timer-3|-1 the screen is clear from 6 to 5 seconds, fades out to 4,
            // stays black from 4 to 2, fades in to 1, then stays clear until 0.
            if (brightness > 1)
            {
                // clear screen
                brightness = 1;
            }
            else if (brightness < 0)
            {
                // full black screen, recover player
                brightness = 0;
                // Recovery runs on the first black frame only; recoverPending is cleared so it does
                // not repeat.
                if (recoverPending)
                {
                    daynight.AddTime(0.3f);
                    GameController.Instance.playerData.healthCurrent = GameController.Instance.playerData.healthMax;
                    GameController.Instance.playerData.energyCurrent = GameController.Instance.playerData.energyMax;
                    recoverPending = false;
                }
            }
            faderBlack1.color = new Color(0, 0, 0, 1 - brightness);
            faderBlack2.color = new Color(0, 0, 0, 1 - brightness);
            // then back to default
            if (timer <= 0)
            {
                // Clamped to zero so the block stops, and the controls and text are restored.
                timer = 0;
                GameController.Instance.ShowJOY();
                textSleeping.SetActive(false);
            }
        }
    }
}

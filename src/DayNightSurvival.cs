using UnityEngine;

/// <summary>
/// Time of day from 0 to 1 over dayLength seconds; above 0.5 is day. Each wrap past 1 is a new day.
/// </summary>
public class DayNightSurvival : MonoBehaviour
{
    private static DayNightSurvival _instance;

    public static DayNightSurvival Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DayNightSurvival>();
            }
            return _instance;
        }
    }

    [Range(0, 1)]
    public float time;
    public float dayLength = 600f;   // seconds of a whole day

    void Update()
    {
        AddTime(Time.deltaTime / dayLength);
    }

    public void AddTime(float t)
    {
        time += t;
        while (time >= 1f)
        {
            time -= 1f;
            GameController.Instance.Day++;
        }
    }
}

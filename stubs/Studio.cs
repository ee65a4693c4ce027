// Stand-in for the studio's SDK (analytics, ads, remote settings, cheat GUI): not the SDK.
// Analytics events and ad placements are printed; remote settings come from environment variables.
using System;
using System.Globalization;
using UnityEngine;

public class LANRIDORFlurry
{
    static LANRIDORFlurry _instance;

    public static LANRIDORFlurry Instance { get { return _instance ?? (_instance = new LANRIDORFlurry()); } }

    public void pSetEventStr(string evt) { Debug.Log("Flurry: " + evt); }

    public void pSetEventKeyVal(string evt, string value) { Debug.Log("Flurry: " + evt + " = " + value); }

    public void pSetEventNameKeyVal(string evt, string key, string value) { Debug.Log("Flurry: " + evt + " " + key + " = " + value); }
}

public class GBNFlurry : MonoBehaviour
{
    public void pSetEventKeyVal(string evt, string value) { LANRIDORFlurry.Instance.pSetEventKeyVal(evt, value); }
}

public class GBNHZshow
{
    static GBNHZshow _instance;

    public static GBNHZshow Instance { get { return _instance ?? (_instance = new GBNHZshow()); } }

    public void Show(string placement) { Debug.Log("Ad: " + placement); }
}

public static class GBNHZinit
{
    /// <summary>A remote setting: the environment variable GBNHZ_&lt;key&gt; ("reward0" defaults to 100).</summary>
    public static float GetDelay(string key)
    {
        var value = Environment.GetEnvironmentVariable("GBNHZ_" + key);
        if (value != null) return float.Parse(value, CultureInfo.InvariantCulture);
        return key == "reward0" ? 100f : 0f;
    }
}

public static class LANRIDORCheatGUI
{
    public static event Action<int> OnAddMoney;
    public static event Action OnWinLevel;
    public static event Action OnClearPrefs;

    public static void AddMoney(int amount) { if (OnAddMoney != null) OnAddMoney(amount); }

    public static void WinLevel() { if (OnWinLevel != null) OnWinLevel(); }

    public static void ClearPrefs() { if (OnClearPrefs != null) OnClearPrefs(); }
}

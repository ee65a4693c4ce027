/*
 * Shows btn1 and btn2 while at least one of the menu objects is active, and hides them otherwise.
 * It checks every frame.
 */
using UnityEngine;

public class ShowHideUrls : MonoBehaviour {

    public GameObject[] menu;
    bool anyMenuActive;
    public GameObject btn1,btn2;
	// Update is called once per frame
	void Update () {
        anyMenuActive = false;
        foreach (GameObject g in menu)
        {
            if (g.activeSelf)
                anyMenuActive = true;
        }
        if (anyMenuActive)
        {
            // SetActive is called only when a button's state differs from the wanted one.
            if (!btn1.activeSelf)
                btn1.SetActive(true);
            if (!btn2.activeSelf)
                btn2.SetActive(true);
        }
        else
        {
            if (btn1.activeSelf)
                btn1.SetActive(false);
            if (btn2.activeSelf)
                btn2.SetActive(false);
        }
    }
}

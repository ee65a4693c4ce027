/*
 * Entering this trigger selects its recipe list, pauses the game and switches from the playing
 * panel to the inventory panel; leaving it sets the recipe list back to Main.
 */
using UnityEngine;

public class CraftArea : MonoBehaviour
{
    public RecipeList recList;

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameController.Instance.playerData.recList = recList;
            GameController.Instance.SetPause(true);
            GameController.Instance.plaingpanel.SetActive(false);
            GameController.Instance.inventorypanel.SetActive(true);
        }
    }

    /// <summary>
    /// Only the recipe list is reset here; the pause and the panels are left as they are.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameController.Instance.playerData.recList = RecipeList.Main;
        }
    }
}

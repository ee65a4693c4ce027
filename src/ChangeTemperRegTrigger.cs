/*
 * Zone that swaps the player's WarmResistance for fTemperReg while inside and restores the saved
 * value on leaving.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTemperRegTrigger : MonoBehaviour
{
    public float fTemperReg;

    public float temp;

    private void Awake()
    {
        // Removes the mesh components so the trigger volume is invisible while its collider keeps
        // working.
        Destroy (GetComponent<MeshRenderer>());
        Destroy (GetComponent<MeshFilter>());
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // Saves the current value so that OnTriggerExit can restore it.
            temp = GameController.Instance.playerData.WarmResistance;
            GameController.Instance.playerData.WarmResistance = fTemperReg;
        }

    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GameController.Instance.playerData.WarmResistance = temp;
        }

    }

}

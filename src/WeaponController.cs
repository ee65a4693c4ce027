using System;
using UnityEngine;

/// <summary>
/// One weapon the player can hold, with its ammo counters.
/// </summary>
[Serializable]
public class Weapon
{
    public ItemType type;
    public int bulletsInMag;
    public int bulletsMag;
    public int bulletsMagSize;
}

/// <summary>
/// The player's weapons (on "FPSController"), the fire button and closing the inventory screens.
/// </summary>
public class WeaponController : MonoBehaviour
{
    public Weapon[] weapons;
    public int currentWeaponId;

    public GameObject BoxPanel;
    public GameObject playingPanel;

    // A type with no entry in weapons keeps the current weapon
    public void ChangeWeaponTo(ItemType type)
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i].type == type)
            {
                currentWeaponId = i;
                return;
            }
        }
    }

    public void CloseInventory()
    {
        GameController.Instance.inventorypanel.SetActive(false);
        BoxPanel.SetActive(false);
        playingPanel.SetActive(true);
        GameController.Instance.SetPause(false);
    }

    /// <summary>
    /// Shoots one bullet item of the current weapon (a bow shoots arrows) when the backpack has one.
    /// The bullet's prefab holds the Arrow under a parent that Arrow.Shoot aims and drops.
    /// </summary>
    public void Fire()
    {
        ItemType bullet = ItemsSetup.Instance.itemsDictionary[weapons[currentWeaponId].type].bullettype;
        if (bullet != ItemType.Fists && GameController.Instance.ConsumeItem(bullet))
        {
            Transform cam = Camera.main.transform;
            GameObject go = Instantiate(ItemsSetup.Instance.itemsDictionary[bullet].prefab, cam.position, cam.rotation);
            go.GetComponentInChildren<Arrow>().Shoot();
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

public class ArmoryItemSprite : MonoBehaviour
{
    public Sprite TempSprite; //Клада иконки, для удаления предмета
    public Image SlotImage; //Слот под вещь

    public ItemType Type;
    public Slot slot; //Позиция на теле

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        SlotImage = GetComponent<Image>();
        TempSprite = SlotImage.sprite;
    }

    public void Onclick()
    {          
        ItemStats item = ItemsSetup.Instance.itemsDictionary[Type];
        ClothesStats clothingItem = item as ClothesStats;
  
        if (Type != ItemType.Fists)
        {
            //Добавляем вещь в рюкзак
            GameController.Instance.LootTheItem(Type);          
            if (!GameController.Instance.canloot) return;   // a full backpack: it stays on

            //Удаляем иконку
            SlotImage.sprite = TempSprite;

            //Удаляем вещь
            GameController.Instance.Slots.Remove(slot);

            GameController.Instance.playerData.ChangeMaxStats(-clothingItem.AddHealth, -clothingItem.AddEnergy, -clothingItem.AddWarm, -clothingItem.WarmCoaf);
            Type = ItemType.Fists;
        }//if != Fists    
    }
}

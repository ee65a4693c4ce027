/// <summary>
/// The quick panel on the playing screen. GameController hands it the backpack's new count on
/// every change, so it mirrors the backpack's stacks; it holds no slots of its own.
/// </summary>
public class InventoryHotPanel : InventoryBackpack
{
	static InventoryHotPanel _instance;
	public static new InventoryHotPanel Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<InventoryHotPanel>();
			return _instance;
		}
	}
}

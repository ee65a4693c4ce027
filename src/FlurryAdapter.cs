/*
 * Forwards analytics events to LANRIDORFlurry. SetEventParam turns a slash-separated string into a
 * plain event, a key-value event or a name-key-value event.
 */
using UnityEngine;

public class FlurryAdapter : MonoBehaviour {

    private static FlurryAdapter _instance;
	/// <summary>
	/// Lazily finds the first FlurryAdapter in the scene and caches it.
	/// </summary>
	public static FlurryAdapter Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<FlurryAdapter>();
			
			return _instance;
		}
	}

    public void SetEvent(string evt)
    {
        LANRIDORFlurry.Instance.pSetEventStr(evt);
    }

    public void SetEventParam(string evt)
    {
        //evt - string param add separated by '/' char
        var param = evt.Split('/');
        // "Buy Item/Axe" splits into two parts and is sent as a key-value event. Strings with four
        // or more parts match no case and are not sent.
        switch (param.Length)
        {
            case 0:
                break;
            case 1:
                LANRIDORFlurry.Instance.pSetEventStr(param[0]);
                break;
            case 2:
                LANRIDORFlurry.Instance.pSetEventKeyVal(param[0], param[1]);
                break;
            case 3:
                LANRIDORFlurry.Instance.pSetEventNameKeyVal(param[0], param[1], param[2]);
                break;
        }
    }
}

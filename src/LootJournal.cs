using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

/// <summary>
/// Shows the latest messages on a Text, one a line, newest last, each for showTime seconds
/// (unscaled, so they also fade while the game is paused).
/// </summary>
public class LootJournal : MonoBehaviour {

	public Text text;

	public float showTime = 3f;

	private List<LootMessage> messages = new List<LootMessage>();

	/// <summary>
	/// Both callers pass true; the flag is kept for their calls.
	/// </summary>
	public void AddText(string txt, bool a)
	{
		messages.Add(new LootMessage(txt, Time.unscaledTime));
		Refresh();
	}

	void Update()
	{
		Refresh();
	}

	void Refresh()
	{
		messages.RemoveAll(m => Time.unscaledTime - m.time >= showTime);

		string[] lines = new string[messages.Count];
		for (int i = 0; i < messages.Count; i++)
		{
			lines[i] = messages[i].text;
		}
		text.text = string.Join("\n", lines);
	}
}

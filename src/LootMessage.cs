/*
 * Holds a loot message's text together with a float time value.
 */
using UnityEngine;

public class LootMessage {
	public string text;
	public float time;

	public LootMessage(){}

	public LootMessage(string txt, float tm)
	{
		text = txt;
		time = tm;
	}
}

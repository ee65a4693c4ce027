/*
 * Serializable record holding an item type, six floats, a loot reference, parallel typeM and
 * countM arrays with a Length, and a GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class Build
{
    public ItemType it;
    public float x;
    public float y;
    public float z;
    public float a;
    public float b;
    public float c;

    public LootItem lootM;

    public ItemType[] typeM;
    public int[] countM;
    public int Length;

    public GameObject G_O;
}

/*
 * Restores saved builds when the scene starts and appends each new build to PlayerPrefs. Start
 * reads BuildCount records, spawns each item's prefab at its saved pose and fills the builds list.
 * AddBuild then uses that list's Count as the next record index, so Start must run before AddBuild
 * or new builds overwrite the saved ones from Build0 upward.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps the player's builds in PlayerPrefs: "BuildCount" and one "Build{i}" per build, as
/// "type;x;y;z;a;b;c" (position and euler angles, invariant culture). Start places them again.
/// </summary>
public class BuildSaver : MonoBehaviour
{
    private List<Build> builds = new List<Build>();

    void Start()
    {
        int count = PlayerPrefs.GetInt("BuildCount", 0);
        for (int i = 0; i < count; i++)
        {
            string[] parts = PlayerPrefs.GetString("Build" + i).Split(';');

            Build build = new Build();
            build.it = ItemsSetup.Instance.GetType(parts[0]);
            build.x = Parse(parts[1]);
            build.y = Parse(parts[2]);
            build.z = Parse(parts[3]);
            build.a = Parse(parts[4]);
            build.b = Parse(parts[5]);
            build.c = Parse(parts[6]);

            Instantiate(ItemsSetup.Instance.itemsDictionary[build.it].prefab, new Vector3(build.x, build.y, build.z), Quaternion.Euler(build.a, build.b, build.c));
            builds.Add(build);
        }
    }

    public void AddBuild(ItemType type, Transform tr)
    {
        Build build = new Build();
        build.it = type;
        build.x = tr.position.x;
        build.y = tr.position.y;
        build.z = tr.position.z;
        Vector3 e = tr.eulerAngles;
        build.a = e.x;
        build.b = e.y;
        build.c = e.z;
        // The record index is builds.Count before the Add, so with 3 saved builds the new one is
        // written as Build3 and BuildCount becomes 4.
        PlayerPrefs.SetString("Build" + builds.Count, string.Join(";", new string[] {
            type.ToString(), Format(build.x), Format(build.y), Format(build.z), Format(build.a), Format(build.b), Format(build.c) }));
        builds.Add(build);
        PlayerPrefs.SetInt("BuildCount", builds.Count);
    }

    static string Format(float f)
    {
        // Round-trip format with the invariant culture, so Parse reads back the exact saved float
        // on any locale.
        return f.ToString("R", CultureInfo.InvariantCulture);
    }

    static float Parse(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}

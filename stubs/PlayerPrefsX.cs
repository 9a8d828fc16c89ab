// Stand-in for PlayerPrefsX (a community script): int arrays kept in PlayerPrefs as comma-separated text.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetIntArray (string key, int[] values) { PlayerPrefs.SetString(key, string.Join(",", values)); }
	public static int[] GetIntArray (string key) { return PlayerPrefs.GetString(key).Split(',').Select(int.Parse).ToArray(); }
}

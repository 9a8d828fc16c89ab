/*
 * Holds the level definitions in an inspector array of 50 entries by default.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour {
	[Header("Warning! Never 0 Size Array. You will loose all saved data.")]
	public SELevel[] levels = new SELevel[50];
}

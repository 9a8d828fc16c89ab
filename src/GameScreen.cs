using UnityEngine;

public class GameScreen : MonoBehaviour {

	[HideInInspector]
	public static GameScreen instance;

	public Transform FreezePosition;
	public Transform FirePosition;

	public Transform[] spawnPositions;

	// use to check which screen users are using (Landscape ? Portrait)
	public bool isLandScape = true;

	public static float newScaleX = 1;

	// Use this for initialization
	void Start () {
		if(!instance){
			instance = this;
		}
		// check device screen resolution
		// previous design width
		float previousDesignWidth = 960;
		float previousDesignHeight = 640;

		// calculate width and height ratio
		float ratio = (float)Screen.height/(float)Screen.width;
		// Only a 3:2 screen matches the 960x640 design; others get a horizontal scale. Example:
		// 16:9 gives ratio 1.778, newWidth 360, newScaleX 0.375.
		if(ratio!=1.5f){
			float newWidth = previousDesignHeight / ratio;
			newScaleX = newWidth/previousDesignWidth;
			transform.localScale = new Vector3(newScaleX,1,1);
		}
	}

	/// <summary>
	/// Index must be within spawnPositions; needs Start to have set instance first.
	/// </summary>
	public static Vector3 GetPos(int index){
		return instance.spawnPositions[index].position;
	}

}

// Stand-in for EasyTouch (the touch device's library): its touch events, which the host raises
// through Deliver with a gesture (screen position, finger, the object under it).
using UnityEngine;

public class EasyTouch
{
	public delegate void TouchHandler (Gesture gesture);
	public static event TouchHandler On_TouchStart, On_TouchDown, On_TouchUp, On_DragStart, On_Drag, On_DragEnd;

	public enum Phase { TouchStart, TouchDown, TouchUp, DragStart, Drag, DragEnd }

	public static void Deliver (Phase phase, Gesture gesture) {
		var handler = new[] { On_TouchStart, On_TouchDown, On_TouchUp, On_DragStart, On_Drag, On_DragEnd }[(int)phase];
		if (handler != null) handler(gesture);
	}

	/// <summary>The stand-in keeps no touch state between gestures, so there is nothing to reset.</summary>
	public static void ResetTouch (int fingerIndex) {}
}

public class Gesture
{
	public GameObject pickObject;
	public int fingerIndex;
	public Vector2 position;

	public Vector2 NormalizedPosition () { return new Vector2(position.x / Screen.width, position.y / Screen.height); }

	/// <summary>The touch in the world, z units in front of the camera, or at world z when worldZ.</summary>
	public Vector3 GetTouchToWordlPoint (float z, bool worldZ) {
		var camera = Camera.main;
		return camera.ScreenToWorldPoint(new Vector3(position.x, position.y, worldZ ? z - camera.transform.position.z : z));
	}
}

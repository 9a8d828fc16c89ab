/*
 * Only holds an integer ID on a game object and has no behaviour of its own.
 */
using UnityEngine;

public class PowerID : MonoBehaviour {

	public int ID;

}

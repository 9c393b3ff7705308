/*
 * A value that holds the player's position and rotation, each as a Vector3.
 */
using UnityEngine;

public struct PlayerXmlStruct
{
	public Vector3 position;
	public Vector3 rotation;
}

/*
 * Reparents a plant under this object at the given local pose and records it as the held plant in
 * UprootInteractionState.
 */
using UnityEngine;

public class UprootBehaviour : MonoBehaviour
{
	public void HoldPlant(GameObject plant, Vector3 localPosition, Quaternion localRotation)
	{
		plant.transform.parent = transform;
		plant.transform.localPosition = localPosition;
		plant.transform.localRotation = localRotation;
		GetComponent<UprootInteractionState>().HeldPlant = plant;
	}
}

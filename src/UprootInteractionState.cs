/*
 * A component that holds one GameObject reference in its HeldPlant field.
 */
using UnityEngine;

public class UprootInteractionState : MonoBehaviour
{
	public GameObject HeldPlant;
}

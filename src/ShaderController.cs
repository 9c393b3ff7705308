/*
 * A component that exposes one public float, TransitionTime, for the inspector.
 */
using UnityEngine;

public class ShaderController : MonoBehaviour {
	public float TransitionTime;
}

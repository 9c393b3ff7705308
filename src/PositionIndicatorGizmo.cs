/*
 * Draws a sphere with the set colour and radius at the object's position as a Scene view gizmo.
 */
using UnityEngine;

public class PositionIndicatorGizmo : MonoBehaviour {

	public float radius = 0.2f;
	public Color color = Color.red;

	void OnDrawGizmos() {
		Gizmos.color = color;
		Gizmos.DrawSphere(this.transform.position, radius );
	}
}

/*
 * Moves the player straight down onto the ground below it over DescentTime seconds, eased at both
 * ends.
 */
using System.Collections;
using UnityEngine;

public class ControlPlayerDescentScript : MonoBehaviour
{
	public float DescentTime;

	public void StartDescent()
	{
		StartCoroutine(Descend());
	}

	IEnumerator Descend()
	{
		Transform player = FindObjectOfType<CharacterController>().transform;
		RaycastHit hit;
		// When nothing lies below, the player stays where it is.
		if (!Physics.Raycast(player.position, Vector3.down, out hit))
		{
			yield break;
		}

		Vector3 start = player.position;
		Vector3 ground = new Vector3(start.x, hit.point.y, start.z);
		float time = 0;
		while (time < DescentTime)
		{
			time += Time.deltaTime;
			// EaseInOut clamps its input, so the last frame lands exactly on the ground even when
			// time overshoots.
			player.position = Vector3.Lerp(start, ground, Easing.EaseInOut(time / DescentTime, 2));
			yield return null;
		}
	}
}

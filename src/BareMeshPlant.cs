using UnityEngine;

/// <summary>
/// Empty behaviour with no state or per-frame logic.
/// </summary>
public class BareMeshPlant : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}

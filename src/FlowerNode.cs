/*
 * Holds one flower object as a child, sizes its sphere collider to the mesh and tracks whether it
 * can be picked. SetupNode and RegrowFlower go through SpawnFlower(mesh), which places the mesh,
 * marks the node unavailable and starts GrowToSize. GrowToSize marks the node available again when
 * it finishes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public struct FlowerLocation {
	public Vector3 position;
	public Quaternion rotation;

	public FlowerLocation(Vector3 pos, Quaternion rot) {
		position = pos;
		rotation = rot;
	}
}
public class FlowerNode : MonoBehaviour {

	public GameObject flowerPrefab;
	public float RegrowTime = 5f;
	public bool checkForCreator;
	public float MinimumColliderRadius;
	public bool Available { get; protected set; }
	/// <summary>
	/// True when the child's mesh filter holds no mesh, as after FlowerCreator.ClearNodes.
	/// </summary>
	public bool Empty { get { return FlowerObj.GetComponent<MeshFilter>().sharedMesh == null; } 
	}
	[HideInInspector]
	public GameObject FlowerObj;
	protected Mesh mFlowerMesh;
	float growTime = 10f;

	virtual protected void Awake () {
		Available = false;
	}

	virtual protected void Start () {
	}

	virtual public bool SetupNode(Dictionary<Type, IGene> genes, Mesh flowerMesh) {
		return SpawnFlower(flowerMesh);
	}

	virtual protected bool SpawnFlower(Mesh flowerMesh, float delay) {
		mFlowerMesh = flowerMesh;

		// Reuses the current flower object. A new one is made only after RegrowFlower has handed
		// the old one away.
		if (FlowerObj == null) {
			FlowerObj = Instantiate(flowerPrefab);
		}
		FlowerObj.transform.parent = transform;
		FlowerObj.transform.localPosition = Vector3.zero;
		FlowerObj.transform.localRotation = Quaternion.identity;
		FlowerObj.GetComponent<MeshFilter>().sharedMesh = flowerMesh;
		var collider = FlowerObj.GetComponent<SphereCollider>();
		// Centres the collider at half the mesh height and uses the horizontal half-extent as its
		// radius, with MinimumColliderRadius as a floor.
		collider.center = new Vector3(0,flowerMesh.bounds.extents.y, 0);
		collider.radius = flowerMesh.bounds.extents.x;

		if (collider.radius < MinimumColliderRadius) {
			collider.radius = MinimumColliderRadius;
		}

		Available = true;
		return true;
	}

	virtual protected bool SpawnFlowerImmediate (Mesh flowerMesh) {
		return SpawnFlower(flowerMesh, 0.0f);
	}

	virtual protected bool SpawnFlower(Mesh flowerMesh) {
		SpawnFlowerImmediate(flowerMesh);
		Available = false;
		StartCoroutine(GrowToSize(FlowerObj, RegrowTime));

		return true;
	}

	/// <summary>
	/// Scales from the starting scale times an eased fraction of elapsed time. The last step can
	/// push time / duration slightly past 1. The node becomes available only after the loop ends.
	/// </summary>
	IEnumerator GrowToSize(GameObject flowerObject, float duration) { 
		var time = 0.0f;
		var startScale = flowerObject.transform.localScale;
		var flowerTransform = flowerObject.transform;
		while (time < duration) {
			time += Time.deltaTime;
			var percent = Easing.EaseInOut(time / duration, 2);
			flowerTransform.localScale = startScale * percent;
			yield return 0;
		}
		Available = true;
        yield return null;
	}

	public void RegrowFlower() {
		Available = false;
		// Dropping the reference makes SpawnFlower instantiate a fresh flower and leaves the
		// picked one with the caller.
		FlowerObj = null;
		SpawnFlower(mFlowerMesh);
	}

	/// <summary>
	/// Detaches the flower from the node but leaves Available unchanged.
	/// </summary>
	virtual public GameObject PickFlower() {
		FlowerObj.transform.parent = null;
		return FlowerObj;
	}

	virtual public void SetMaterial(Material material) {
		FlowerObj.GetComponent<MeshRenderer>().material = material;
	}
}

/*
 * Places flowers on a pool of child node objects in response to plant events. A PlaceFlowerEvent
 * clones the plant's base mesh from Build or SetMesh, reshapes it for height, records it in the
 * mesh vault and places it with a delay. AddFlower instead queues mesh and position pairs, which
 * LateUpdate places in the next frame. After ClearNodes, existing nodes are reused in index order
 * before new ones are instantiated. Once flowering has started, the queue is empty and every node
 * is available, LateUpdate raises DoneBloomingEvent and disables the component until AddFlower
 * enables it again.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Local position and rotation of a flower node, plus the height used to reshape its mesh.
/// </summary>
public struct FlowerPosition {
	public Vector3 position;
	public Quaternion rotation;
	public float height;

	public FlowerPosition(Vector3 pos, Quaternion rot, float height) {
		position = pos;
		rotation = rot;
		this.height = height;
	}
}

public class FlowerCreator : MonoBehaviour, IGeneUser {
	
	#region Public Vars
	public float BloomTime;
	public bool InstantFirstBloom = false;
	public GameObject flowerNodePrefab;
	#endregion
	
	#region Private Vars
	private List<Mesh> _MeshQueue;
	private List<FlowerPosition> _NewFlowerQueue;
	private List<Transform> mFlowerNodeTransforms;
	private List<FlowerNode> _FlowerNodes;
	private List<AmbientSway> _Swayers;
	private Mesh _Mesh;
	private bool _InAmbientMode;
	private bool _StartedFlowering;
	#endregion

	#region Object Public
	public bool FullyBloomed { get; private set; }
	#endregion

	#region Properties
	/// <summary>
	/// Index of the next node to reuse. Nodes before it are in use for the current set of flowers,
	/// and ClearNodes resets it to 0.
	/// </summary>
	public int _NextEmptyNode = 0;
	public int FlowerCount { 
		get {
			return _FlowerNodes.Count;
		} 
	}

	public int AvailableFlowerCount {
		get {
			var count = 0;
			for (int i = 0; i < _FlowerNodes.Count; i++) {
				if (_FlowerNodes[i].Available) count++;
			}	
			return count;
		}
	}

	/// <summary>
	/// Copies the node list before filtering, so callers get a new array on each read.
	/// </summary>
	public FlowerNode[] AvailableFlowerNodes {
		get {
			var tFlowerNode = new List<FlowerNode>(_FlowerNodes);
			return tFlowerNode.Filter((n) => {
				return n.Available;
			}).ToArray();
		}
	}

	public Vector3[] FlowerLocalPositions { 
		get {
			var positions = new Vector3[FlowerCount]; 
			for(var i = 0; i < FlowerCount;i++) {
				positions[i] = _FlowerNodes[i].transform.localPosition;
			}
			return positions;
		} 
	}

	/// <summary>
	/// World positions of available nodes only, unlike FlowerLocalPositions, which covers every
	/// node.
	/// </summary>
	public Vector3[] FlowerPositions { 
		get {
			var positions = new List<Vector3>();
			for(var i = 0; i < AvailableFlowerNodes.Length;i++) {
				positions.Add(AvailableFlowerNodes[i].transform.position);
			}
			return positions.ToArray();
		} 
	}

	#endregion
	#region MonoBehavior Methods

	// Use this for initialization
	void Awake () {
		_MeshQueue = new List<Mesh>();
		_NewFlowerQueue = new List<FlowerPosition>();
		mFlowerNodeTransforms = new List<Transform>();
		_FlowerNodes = new List<FlowerNode>();
		_Swayers = new List<AmbientSway>();
		FullyBloomed = false;
	}

	void Start () {
	
	}
	void Update () {
	
	}
	void LateUpdate() {
		// _StartedFlowering is set only in OnPlaceFlowerEvent, so flowers added only through
		// AddFlower never trigger this event. Setting FullyBloomed and disabling the component
		// makes it fire once.
		if (!FullyBloomed && _NewFlowerQueue.Count == 0 && _StartedFlowering && FlowerCount == AvailableFlowerCount) {
			GetComponent<PlantEventSystem>().Raise(new DoneBloomingEvent());
			FullyBloomed = true;
			enabled = false;
		}
		// The two queues are parallel lists: mesh i belongs to position i. Clearing them
		// afterwards places each pair once.
		for(var i = 0; i < _NewFlowerQueue.Count; i++) {
			PlaceFlowerNode(_MeshQueue[i], _NewFlowerQueue[i]);
		}
		_MeshQueue.Clear();
		_NewFlowerQueue.Clear();
	}


	void OnEnable() {
		var events = GetComponent<PlantEventSystem>();
		events.AddListener<SwitchToAmbientEvent>(OnSwitchToAmbientEvent);
		events.AddListener<ChangeFlowerMaterialEvent>(OnChangeFlowerMaterialEvent);
		events.AddListener<PlaceFlowerEvent>(OnPlaceFlowerEvent);
	}

	void OnDestroy() {
		var events = GetComponent<PlantEventSystem>();
		events.RemoveListener<PlaceFlowerEvent>(OnPlaceFlowerEvent);
		events.RemoveListener<SwitchToAmbientEvent>(OnSwitchToAmbientEvent);
		events.RemoveListener<ChangeFlowerMaterialEvent>(OnChangeFlowerMaterialEvent);
	}
	#endregion
	#region Object Methods

	/// <summary>
	/// Builds the shared base petal mesh from a copy of this plant's seed. It always returns true.
	/// </summary>
	public bool Build () {
		var id = GetComponent<PlantInfo>().Identity;
		var seed = Services.SeedVault.Get(id);
		_Mesh = MeshConstruction.BuildPetalFlowerMesh(seed, transform.position, 1);
		return true;
	}
	public void SetMesh(Mesh mesh) {
		_Mesh = mesh;
	}

	void OnPlaceFlowerEvent(PlaceFlowerEvent e) {
		var pos = new FlowerPosition(e.position, e.rotation, e.height);
		var plantIdentity = GetComponent<PlantInfo>().Identity;
		// Each flower gets its own clone, so the height change does not alter the shared base
		// mesh.
		Mesh mesh = MeshConstruction.CloneMesh(_Mesh);
		MeshConstruction.UpdateFlowerMeshForHeight(mesh, pos.height);
		Services.MeshVault.AddFlowerInfo(plantIdentity, mesh, pos);

		PlaceFlowerNode(mesh, pos, e.time);
		_StartedFlowering = true;
	}

	void OnSwitchToAmbientEvent(SwitchToAmbientEvent e) {
		_InAmbientMode = true;
		// Each node was added through GetComponent<PetalFlowerNode>, so the cast here matches how
		// the list is filled.
		foreach (var node in _FlowerNodes) {
			(node as PetalFlowerNode).Intensity = 1.0f;
		}
	}

	private void OnChangeFlowerMaterialEvent(ChangeFlowerMaterialEvent e) {
		_FlowerNodes.Act((FlowerNode n) => {
			n.SetMaterial(e.material);
		});
	}

	public void AddFlower(Mesh mesh, FlowerPosition position) {
		_MeshQueue.Add(mesh);
		_NewFlowerQueue.Add(position);
		enabled = true;
	}

	private void PlaceFlowerNode(Mesh mesh, FlowerPosition flowerPosition, float time = 0.0f) {
		ShaderController shaderController = GetComponent<ShaderController>();
		GameObject node = null;
		// Reuses a pooled node when one remains past the cursor; otherwise a new one is created.
		if (_NextEmptyNode < _FlowerNodes.Count)
		{
			//recycle a node
			node = _FlowerNodes[_NextEmptyNode].gameObject;
			_NextEmptyNode++;
		}
		else
		{
			//create a new one
			node = Instantiate(flowerNodePrefab);
			_NextEmptyNode++;
			// Sway components are collected only for newly created nodes. Reused nodes keep the
			// ones already in _Swayers.
			_FlowerNodes.Add(node.GetComponent<PetalFlowerNode>());
			AmbientSway[] tSwayers = node.GetComponentsInChildren<AmbientSway>();
			_Swayers.AddRange(tSwayers);
		}

		// The name uses the total node count, not this node's index, so a recycled node gets the
		// current total.
		node.name = "Flower Node " + _FlowerNodes.Count;
		node.transform.parent = transform;
		node.transform.localPosition = flowerPosition.position;
		node.transform.localRotation = flowerPosition.rotation;
		node.transform.localScale = Vector3.one;

		PetalFlowerNode tNode = node.GetComponent<PetalFlowerNode>();
		tNode.BloomTime = BloomTime;
		// When InstantFirstBloom is false, neither the node's flag nor the shader transition time
		// is changed.
		if (InstantFirstBloom) {
			tNode.InstantFirstBloom = this.InstantFirstBloom;
			shaderController.TransitionTime = 0;
		} else {
		}

		node.GetComponent<PlantInfo>().Identity = GetComponent<PlantInfo>().Identity;
		// e.time is an absolute level time. With time 12 at timeSinceLevelLoad 10, the delay is 2
		// seconds. Past times, including the default 0 used by LateUpdate, clamp to no delay.
		tNode.DelayedSpawnFlower(mesh, Mathf.Clamp(time - Time.timeSinceLevelLoad, 0, Mathf.Infinity));
	}

	/// <summary>
	/// Detaches the flower, starts regrowth on the node and clears FullyBloomed. It does not
	/// re-enable this component.
	/// </summary>
	public GameObject PickFlowerFromNode (FlowerNode node) {
		var flower = node.PickFlower();
		node.RegrowFlower();
		FullyBloomed = false;
		return flower;
	}

	/// <summary>
	/// Moves the origin of every node's shared mesh and points every collected sway component at
	/// the same pivot.
	/// </summary>
	public void RelocateFlowerMeshes(Vector3 origin) {
		_FlowerNodes.Act((FlowerNode n) => {
			var meshFilter = n.GetComponentInChildren<MeshFilter>();
			MeshConstruction.ChangeMeshOrigin(meshFilter.sharedMesh, origin);
		});
		_Swayers.Act((AmbientSway s) => {
			s.Pivot = origin;
		});
	}

	/// <summary>
	/// Empties the meshes but keeps the node objects so PlaceFlowerNode can recycle them from index
	/// 0.
	/// </summary>
	public void ClearNodes () {
		foreach (var node in _FlowerNodes) {
			node.GetComponentInChildren<MeshFilter>().sharedMesh = null;
		}
		_NextEmptyNode = 0;
		_MeshQueue.Clear();
		_NewFlowerQueue.Clear();
	}
	
	#endregion
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the flower meshes of each plant with where they were placed.
/// </summary>
public class MeshVault {
	private Dictionary<int, List<Tuple<Mesh, FlowerPosition>>> _Flowers = new Dictionary<int, List<Tuple<Mesh, FlowerPosition>>>();

	public void AddFlowerInfo(int identity, Mesh mesh, FlowerPosition position) {
		List<Tuple<Mesh, FlowerPosition>> flowers;
		if (!_Flowers.TryGetValue(identity, out flowers)) {
			flowers = new List<Tuple<Mesh, FlowerPosition>>();
			_Flowers[identity] = flowers;
		}
		flowers.Add(Tuple.New(mesh, position));
	}
}

/*
 * A list of seeds in which a seed's identity is its index. Get and AllSeeds return new Seed
 * objects with new dictionaries built from the stored genes, so changes to a result's dictionary
 * do not change the vault.
 */
using System;
using System.Collections.Generic;
public class SeedVault {

	private List<Seed> _Seeds = new List<Seed>();

	public int Count { get { return _Seeds.Count; } }

	public int Add(Seed seed) {
		_Seeds.Add(seed);
		// Identities are list indices, so Clear makes every identity handed out earlier invalid.
		return _Seeds.Count - 1;
	} 

	public Seed Get(int identity) {
		var valueCollection =_Seeds[identity].Genes.Values;
		var genes  = new IGene[valueCollection.Count];
		valueCollection.CopyTo(genes, 0);
		return new Seed(genes);
	}

	public Seed[] AllSeeds() {
		var seeds = new Seed[_Seeds.Count];
		for (var i = 0; i < seeds.Length; i++) {
			var newValues = new IGene[_Seeds[i].Genes.Count];
			_Seeds[i].Genes.Values.CopyTo(newValues,0);
			seeds[i] = new Seed(newValues);
		}
		return seeds;
	}

	public void Clear() {
		_Seeds.Clear();
	}
}

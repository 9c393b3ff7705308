/*
 * Groups seed identities into named species, using two parallel lists in which index i of Names
 * belongs with index i of Identities. A lookup returns the species that already lists the
 * identity. Failing that, the identity joins the first species whose first member is similar
 * enough. Otherwise it gets a new random name that is not yet in use. Passing forceNewSpecies
 * skips both searches.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpeciesCatalog {
	/// <summary>
	/// How alike a seed must be to a species' first member to join it.
	/// </summary>
	const float SIMILARITY_THRESHOLD = 0.9f;

	static readonly string[] SYLLABLES = { "ae", "bel", "cor", "da", "flo", "i", "lu", "mi", "nor", "o", "pe", "ra", "si", "ta", "ve", "xi" };
	static readonly string[] ENDINGS = { "a", "us", "is", "um", "ia" };

	public List<string> Names = new List<string>();
	public List<List<int>> Identities = new List<List<int>>();

	public void SetNameForIdentities(string name, int[] identities) {
		int index = Names.IndexOf(name);
		if (index < 0) {
			Names.Add(name);
			Identities.Add(new List<int>());
			index = Names.Count - 1;
		}
		// Merging into an existing name adds only the identities it does not already list.
		foreach (var identity in identities) {
			if (!Identities[index].Contains(identity)) Identities[index].Add(identity);
		}
	}

	public string GetNameForIdentity(int identity, bool forceNewSpecies) {
		if (!forceNewSpecies) {
			for (int i = 0; i < Names.Count; i++) {
				if (Identities[i].Contains(identity)) return Names[i];
			}
			var seed = Services.SeedVault.Get(identity);
			for (int i = 0; i < Names.Count; i++) {
				// An empty species has no first member to compare against, so it is skipped.
				if (Identities[i].Count == 0) continue;
				if (Seed.CompareSeeds(seed, Services.SeedVault.Get(Identities[i][0])) >= SIMILARITY_THRESHOLD) {
					Identities[i].Add(identity);
					return Names[i];
				}
			}
		}

		string name;
		do {
			name = NewName();
		} while (Names.Contains(name));
		SetNameForIdentities(name, new int[] { identity });
		return name;
	}

	static string NewName() {
		string name = "";
		// The integer Random.Range excludes its maximum, so a name has two or three syllables; for
		// example "lu" + "ra" + "is" becomes "Luris".
		int count = Random.Range(2, 4);
		for (int i = 0; i < count; i++) {
			name += SYLLABLES[Random.Range(0, SYLLABLES.Length)];
		}
		name += ENDINGS[Random.Range(0, ENDINGS.Length)];
		return char.ToUpper(name[0]) + name.Substring(1);
	}
}

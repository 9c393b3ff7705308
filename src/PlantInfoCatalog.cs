/*
 * Holds plant records in one dictionary keyed by plant identity, so there is at most one record
 * per identity.
 */
using System.Collections.Generic;

public class PlantInfoCatalog {
	public Dictionary<int, PlantInfoStruct> Infos = new Dictionary<int, PlantInfoStruct>();
}

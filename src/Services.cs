/*
 * Static registry of shared stores and controllers, created when the class is first used;
 * PlayerTransform and WindControl stay null until something assigns them.
 */
using UnityEngine;

public static class Services
{
	public static SeedVault SeedVault = new SeedVault();
	public static SaveLoadController SaveLoad = new SaveLoadController();
	public static SpeciesCatalog SpeciesCatalog = new SpeciesCatalog();
	public static PlantInfoCatalog PlantInfoCatalog = new PlantInfoCatalog();
	public static MeshVault MeshVault = new MeshVault();
	public static CancelStack CancelStack = new CancelStack();
	public static Transform PlayerTransform;
	public static WindControl WindControl;
}

/*
 * Holds flower IDs in slots, appended in order and read back as a new array.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowerInventory : MonoBehaviour
{
	List<int> _Slots = new List<int>();

	public void AddFlowersFromIDs(int[] ids)
	{
		_Slots.AddRange(ids);
	}

	public void IDsInSlots(out int[] ids)
	{
		ids = _Slots.ToArray();
	}
}

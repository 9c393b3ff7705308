using UnityEngine;

/// <summary>
/// A plant's own event channel, so its parts talk without reaching the rest of the island.
/// </summary>
public class PlantEventSystem : MonoBehaviour {
	private Events _Events = new Events();

	public void AddListener<T>(Events.EventDelegate<T> del) where T : GameEvent {
		_Events.AddListener(del);
	}

	public void RemoveListener<T>(Events.EventDelegate<T> del) where T : GameEvent {
		_Events.RemoveListener(del);
	}

	public void Raise(GameEvent e) {
		_Events.Raise(e);
	}
}

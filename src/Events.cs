/*
 * A typed event bus: listeners register per event class, and Raise calls those registered for the
 * event's exact runtime type. A shared instance is created on first use, and because the
 * constructor is public, separate buses can also exist. Each type keeps one combined delegate plus
 * an invoker that casts the stored delegate and event back to their types, since the dictionaries
 * hold them untyped. The event classes below carry their data in public fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEvent {
}

public class Events {
	static Events _Instance;

	public static Events instance {
		get {
			if (_Instance == null) _Instance = new Events();
			return _Instance;
		}
	}

	public delegate void EventDelegate<T>(T e) where T : GameEvent;

	private Dictionary<Type, Delegate> _Delegates = new Dictionary<Type, Delegate>();
	private Dictionary<Type, Action<Delegate, GameEvent>> _Invokers = new Dictionary<Type, Action<Delegate, GameEvent>>();

	public void AddListener<T>(EventDelegate<T> del) where T : GameEvent {
		Delegate current;
		_Delegates.TryGetValue(typeof(T), out current);
		// Removing before combining makes adding the same delegate twice a no-op, so it still runs
		// once per Raise; on the first add current is null and the result is just del.
		_Delegates[typeof(T)] = Delegate.Combine(Delegate.Remove(current, del), del);
		// The invoker is rewritten on every add, but for a given T it is the same cast each time.
		_Invokers[typeof(T)] = (d, e) => ((EventDelegate<T>)d)((T)e);
	}

	public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent {
		Delegate current;
		if (!_Delegates.TryGetValue(typeof(T), out current)) return;
		current = Delegate.Remove(current, del);
		// The key is dropped when its last listener goes, so Raise finds no entry and does
		// nothing; the invoker stays.
		if (current == null) _Delegates.Remove(typeof(T));
		else _Delegates[typeof(T)] = current;
	}

	public void Raise(GameEvent e) {
		Delegate del;
		// Matching is on the exact type, so a listener for a base event class does not hear its
		// subclasses; with no listeners nothing happens.
		if (_Delegates.TryGetValue(e.GetType(), out del)) _Invokers[e.GetType()](del, e);
	}
}

public class NewPlantEvent : GameEvent {
	public GameObject gameObject;
	public NewPlantEvent(GameObject gameObject) { this.gameObject = gameObject; }
}

public class HybridizePlantsEvent : GameEvent {
	public int firstId;
	public int secondId;
	public Vector3 firstPosition;
	public Vector3 secondPosition;
	public bool mutate;

	public HybridizePlantsEvent(int firstId, int secondId, Vector3 firstPosition, Vector3 secondPosition, bool mutate) {
		this.firstId = firstId;
		this.secondId = secondId;
		this.firstPosition = firstPosition;
		this.secondPosition = secondPosition;
		this.mutate = mutate;
	}
}

public class PlaceFlowerEvent : GameEvent {
	public Vector3 position;
	public Quaternion rotation;
	public float height;
	public float time;

	public PlaceFlowerEvent(Vector3 position, Quaternion rotation, float height, float time) {
		this.position = position;
		this.rotation = rotation;
		this.height = height;
		this.time = time;
	}
}

public class ChangeFlowerMaterialEvent : GameEvent {
	public Material material;
	public ChangeFlowerMaterialEvent(Material material) { this.material = material; }
}

public class RegisterAmbientSwayEvent : GameEvent {
	public AmbientSway Sway;
	public RegisterAmbientSwayEvent(AmbientSway sway) { Sway = sway; }
}

public class UnregisterAmbientSwayEvent : GameEvent {
	public AmbientSway Sway;
	public UnregisterAmbientSwayEvent(AmbientSway sway) { Sway = sway; }
}

public class PromptTextEvent : GameEvent {
	public string message;
	public float duration;

	public PromptTextEvent(string message, float duration) {
		this.message = message;
		this.duration = duration;
	}
}

public class HidePromptTextEvent : GameEvent {
	public string message;
	public HidePromptTextEvent(string message) { this.message = message; }
}

/// <summary>
/// These events carry no data; the type alone is the message.
/// </summary>
public class DoneGrowingEvent : GameEvent { }
public class DoneBloomingEvent : GameEvent { }
public class SwitchToAmbientEvent : GameEvent { }
public class PlantUprootedEvent : GameEvent { }
public class PlantReplantedEvent : GameEvent { }
public class NewGameEvent : GameEvent { }
public class PlayerStartedEvent : GameEvent { }
public class HideAlertEvent : GameEvent { }

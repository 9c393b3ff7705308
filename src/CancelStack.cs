using System.Collections.Generic;

/// <summary>
/// The receivers of the cancel input, newest last. While locked, nothing is
/// added or removed.
/// </summary>
public class CancelStack
{
	List<ICancelReciever> _Recievers = new List<ICancelReciever>();

	public bool Locked;

	public void RemoveAll()
	{
		if (Locked) return;
		_Recievers.Clear();
	}

	public void Add(ICancelReciever reciever, bool blocking)
	{
		if (Locked) return;
		_Recievers.Add(reciever);
	}
}

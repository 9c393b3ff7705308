/// <summary>
/// Implemented by anything the cancel input can close; CancelStack holds these.
/// </summary>
public interface ICancelReciever
{
	void OnCancel();
}

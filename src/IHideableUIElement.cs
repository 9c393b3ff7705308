/// <summary>
/// A UI element that can also be hidden and report whether it shows.
/// </summary>
public interface IHideableUIElement : IUIElement
{
	void Hide();
	bool Visible { get; }
}

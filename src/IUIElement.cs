/*
 * A UI element that exposes its GameObject and can be shown.
 */
using UnityEngine;

public interface IUIElement
{
	GameObject GameObject { get; }
	void Show();
}
